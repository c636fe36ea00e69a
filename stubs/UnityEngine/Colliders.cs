// Stand-in for the Unity engine's colliders (sphere, capsule, box, terrain): their shapes for the physics queries.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; } = new PhysicMaterial();

        internal Rigidbody AttachedRigidbody => GetComponentInParent<Rigidbody>();

        // A collider takes part in the queries while its object is active.
        private void OnEnable()
        {
            if (!Physics.Colliders.Contains(this))
            {
                Physics.Colliders.Add(this);
            }
        }

        private void OnDisable() { Physics.Colliders.Remove(this); }

        // Distance from p to the surface (0 or less inside).
        internal virtual float Gap(Vector3 p) { return float.PositiveInfinity; }

        // Where along the unit direction d a sphere of radius r (0: a ray) from o, which starts clear of the shape, first touches it.
        internal virtual bool Cast(Vector3 o, Vector3 d, float r, float max, out float t)
        {
            Bound(out Vector3 center, out float extent);
            // The ray starts again just before the shape's bounding sphere, so that the sums stay small.
            float skip = Mathf.Max(0f, Vector3.Dot(center - o, d) - extent - r);
            bool hit = CastNear(o + d * skip, d, r, out t);
            t += skip;
            return hit && t <= max;
        }

        internal virtual void Bound(out Vector3 center, out float extent) { center = transform.position; extent = 0f; }
        internal virtual bool CastNear(Vector3 o, Vector3 d, float r, out float t) { t = 0f; return false; }

        // The contact point and surface normal for a sphere of radius r centred at c that touches the shape.
        internal virtual void Contact(Vector3 c, float r, out Vector3 point, out Vector3 normal) { point = c; normal = Vector3.up; }

        internal static float MaxAbs(float a, float b) { return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        private float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * MaxAbs(s.x, MaxAbs(s.y, s.z)); } }

        internal override void Bound(out Vector3 c, out float extent) { c = transform.TransformPoint(center); extent = WorldRadius; }
        internal override float Gap(Vector3 p) { return (p - transform.TransformPoint(center)).magnitude - WorldRadius; }
        internal override bool CastNear(Vector3 o, Vector3 d, float r, out float t) { return Shapes.Sphere(o, d, transform.TransformPoint(center), WorldRadius + r, out t); }

        internal override void Contact(Vector3 c, float r, out Vector3 point, out Vector3 normal)
        {
            Vector3 w = transform.TransformPoint(center);
            normal = (c - w).normalized;
            point = w + normal * WorldRadius;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        // The world segment between the centres of the end caps, and the world radius.
        private float Segment(out Vector3 a, out Vector3 b)
        {
            int axis = Mathf.Clamp(direction, 0, 2);
            Vector3 s = transform.lossyScale;
            float r = radius * MaxAbs(s[(axis + 1) % 3], s[(axis + 2) % 3]);
            float half = Mathf.Max(0f, height * Mathf.Abs(s[axis]) * 0.5f - r);
            Vector3 along = transform.rotation * (axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward);
            Vector3 c = transform.TransformPoint(center);
            a = c - along * half;
            b = c + along * half;
            return r;
        }

        internal override void Bound(out Vector3 c, out float extent)
        {
            float r = Segment(out Vector3 a, out Vector3 b);
            c = (a + b) * 0.5f;
            extent = (b - a).magnitude * 0.5f + r;
        }

        internal override float Gap(Vector3 p)
        {
            float r = Segment(out Vector3 a, out Vector3 b);
            return (p - Shapes.OnSegment(p, a, b)).magnitude - r;
        }

        internal override bool CastNear(Vector3 o, Vector3 d, float r, out float t)
        {
            float own = Segment(out Vector3 a, out Vector3 b);
            return Shapes.Capsule(o, d, a, b, own + r, out t);
        }

        internal override void Contact(Vector3 c, float r, out Vector3 point, out Vector3 normal)
        {
            float own = Segment(out Vector3 a, out Vector3 b);
            Vector3 s = Shapes.OnSegment(c, a, b);
            normal = (c - s).normalized;
            point = s + normal * own;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        private Vector3 Extents { get { Vector3 s = transform.lossyScale; return Vector3.Scale(size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))) * 0.5f; } }
        private Vector3 ToBox(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - transform.TransformPoint(center)); }
        private static Vector3 Clamp(Vector3 q, Vector3 e) { return Vector3.Max(-e, Vector3.Min(q, e)); }

        internal override void Bound(out Vector3 c, out float extent) { c = transform.TransformPoint(center); extent = Extents.magnitude; }

        internal override float Gap(Vector3 p)
        {
            Vector3 q = ToBox(p), e = Extents;
            float outside = (q - Clamp(q, e)).magnitude;
            return outside > 0f ? outside : -Mathf.Min(e.x - Mathf.Abs(q.x), Mathf.Min(e.y - Mathf.Abs(q.y), e.z - Mathf.Abs(q.z)));
        }

        internal override bool CastNear(Vector3 o, Vector3 d, float r, out float t)
        {
            return Shapes.RoundedBox(ToBox(o), Quaternion.Inverse(transform.rotation) * d, Extents, r, out t);
        }

        internal override void Contact(Vector3 c, float r, out Vector3 point, out Vector3 normal)
        {
            Vector3 q = ToBox(c), e = Extents, k = Clamp(q, e), n = q - k;
            if (r <= 0f || n.sqrMagnitude < 1e-12f)
            {
                // On a face: the axis on which the point is nearest to (or furthest out of) the face.
                int axis = 0;
                for (int i = 1; i < 3; i++)
                {
                    if (Mathf.Abs(q[i]) - e[i] > Mathf.Abs(q[axis]) - e[axis])
                    {
                        axis = i;
                    }
                }
                n = Vector3.zero;
                n[axis] = q[axis] < 0f ? -1f : 1f;
            }
            normal = transform.rotation * n.normalized;
            point = transform.rotation * k + transform.TransformPoint(center);
        }
    }

    // The terrain's height function as a one-sided surface: hit from above only.
    public class TerrainCollider : Collider
    {
        private TerrainData data;

        public TerrainData terrainData
        {
            // Until data is set, this stub falls back to the TerrainData of a Terrain on the same
            // object. Unity's TerrainCollider uses only the data assigned to it.
            get { return data != null ? data : GetComponent<Terrain>()?.terrainData; }
            set { data = value; }
        }

        private bool Surface(Vector3 p, out float height, out Vector3 normal)
        {
            TerrainData td = terrainData;
            height = 0f;
            normal = Vector3.up;
            if (td == null)
            {
                return false;
            }
            Vector3 origin = transform.position, size = td.size;
            float u = (p.x - origin.x) / size.x, v = (p.z - origin.z) / size.z;
            if (!(u >= 0f && u <= 1f && v >= 0f && v <= 1f))
            {
                return false;
            }
            height = origin.y + td.GetInterpolatedHeight(u, v);
            normal = td.InterpolatedNormal(u, v);
            return true;
        }

        // Height of a sphere's centre over the surface along the normal, less its radius; beside the terrain there is no surface.
        private float Clearance(Vector3 p, float r)
        {
            return Surface(p, out float h, out Vector3 n) ? (p.y - h) * n.y - r : float.PositiveInfinity;
        }

        internal override float Gap(Vector3 p) { return Clearance(p, 0f); }

        // Steps along the ray (half a height cell sideways per step) until the clearance changes sign, then bisects.
        internal override bool Cast(Vector3 o, Vector3 d, float r, float max, out float t)
        {
            t = 0f;
            TerrainData td = terrainData;
            if (td == null || !Shapes.Slab(o, d, transform.position - new Vector3(0f, r, 0f), transform.position + td.size + new Vector3(0f, 4f * r, 0f), out float a, out float end))
            {
                return false;
            }
            end = Mathf.Min(end, max);
            float cell = Mathf.Min(td.size.x, td.size.z) / Mathf.Max(1, td.heightmapResolution - 1);
            float step = 0.5f * cell / Mathf.Max(new Vector2(d.x, d.z).magnitude, 1e-6f);
            float fa = Clearance(o + d * a, r);
            while (a < end)
            {
                float b = Mathf.Min(a + step, end), fb = Clearance(o + d * b, r);
                if (!(b > a))
                {
                    break;
                }
                if (fa > 0f && fb <= 0f)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        float m = (a + b) * 0.5f;
                        if (Clearance(o + d * m, r) > 0f)
                        {
                            a = m;
                        }
                        else
                        {
                            b = m;
                        }
                    }
                    t = a;
                    return true;
                }
                a = b;
                fa = fb;
            }
            return false;
        }

        internal override void Contact(Vector3 c, float r, out Vector3 point, out Vector3 normal)
        {
            bool on = Surface(c, out float h, out normal);
            point = r > 0f ? c - normal * r : on ? new Vector3(c.x, h, c.z) : c;
        }
    }

    // Ray tests against simple convex shapes; d is a unit vector and the ray starts outside the shape.
    internal static class Shapes
    {
        internal static bool Sphere(Vector3 o, Vector3 d, Vector3 c, float radius, out float t)
        {
            Vector3 m = c - o;
            float along = Vector3.Dot(m, d), disc = radius * radius - (m - d * along).sqrMagnitude;
            t = along - Mathf.Sqrt(Mathf.Max(disc, 0f));
            return disc >= 0f && t >= 0f;
        }

        // Capsule = the cylinder's side plus the two end spheres.
        internal static bool Capsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float radius, out float t)
        {
            t = float.PositiveInfinity;
            if (Sphere(o, d, a, radius, out float ta))
            {
                t = ta;
            }
            if (Sphere(o, d, b, radius, out float tb))
            {
                t = Mathf.Min(t, tb);
            }
            Vector3 ba = b - a, oa = o - a;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
            float k2 = baba - bard * bard, k1 = baba * Vector3.Dot(d, oa) - baoa * bard, k0 = baba * Vector3.Dot(oa, oa) - baoa * baoa - radius * radius * baba;
            float h = k1 * k1 - k2 * k0;
            if (k2 > 1e-9f * baba && h >= 0f)
            {
                float side = (-k1 - Mathf.Sqrt(h)) / k2, y = baoa + side * bard;
                if (side >= 0f && y > 0f && y < baba)
                {
                    t = Mathf.Min(t, side);
                }
            }
            return !float.IsPositiveInfinity(t);
        }

        // A box of half extents e at the origin, grown by r: three slabs grown on one axis each, and the twelve edges as capsules.
        internal static bool RoundedBox(Vector3 o, Vector3 d, Vector3 e, float r, out float t)
        {
            t = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                Vector3 grown = e;
                grown[i] += r;
                if (Slab(o, d, -grown, grown, out float near, out _))
                {
                    t = Mathf.Min(t, near);
                }
                for (int corner = 0; r > 0f && corner < 4; corner++)
                {
                    Vector3 a = Vector3.zero;
                    a[(i + 1) % 3] = (corner & 1) == 0 ? -e[(i + 1) % 3] : e[(i + 1) % 3];
                    a[(i + 2) % 3] = (corner & 2) == 0 ? -e[(i + 2) % 3] : e[(i + 2) % 3];
                    Vector3 b = a;
                    a[i] = -e[i];
                    b[i] = e[i];
                    if (Capsule(o, d, a, b, r, out float edge))
                    {
                        t = Mathf.Min(t, edge);
                    }
                }
            }
            return !float.IsPositiveInfinity(t);
        }

        // The part [t0, t1] (t0 >= 0) of the ray inside the axis-aligned box lo..hi.
        internal static bool Slab(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float t0, out float t1)
        {
            t0 = 0f;
            t1 = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                t0 = Mathf.Max(t0, Mathf.Min(a, b));
                t1 = Mathf.Min(t1, Mathf.Max(a, b));
            }
            return t0 <= t1;
        }

        internal static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float length2 = ab.sqrMagnitude;
            return length2 < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / length2);
        }
    }
}
