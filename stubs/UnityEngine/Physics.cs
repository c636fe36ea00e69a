// Stand-in for the Unity engine's physics queries (Physics, LayerMask, RaycastHit): rays and sphere sweeps against the colliders in the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The engine's built-in layers and the project's own layers (8 and up); StandIn.SetLayerName adds more.
        internal static readonly string[] Names = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
                "Ball", "Holecup", "KioskUI", "Inbound", "RigidObject", "Ground", "MiniMap", "Trigger" };
            Array.Copy(builtIn, Names, builtIn.Length);
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.AttachedRigidbody : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        internal static readonly List<Collider> Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static float bounceThreshold { get; set; } = 2f;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, 0f, direction, maxDistance, layerMask, false), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // As in the engine, a collider that the sphere overlaps where the sweep starts is not hit.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, Math.Max(radius, 0f), direction, maxDistance, layerMask, false), out hitInfo);
        }

        // One hit per collider, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // RaycastAll and SphereCastAll return their hits sorted by distance here, while the
            // engine gives them in no set order, so code that needs the nearest hit must still
            // sort them itself.
            return Cast(origin, 0f, direction, maxDistance, layerMask, true).ToArray();
        }

        // Colliders that the sphere overlaps at the start come first, with distance 0, point zero and the normal against the sweep.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Math.Max(radius, 0f), direction, maxDistance, layerMask, true).ToArray();
        }

        private static bool First(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        // Triggers are hit too (the engine's default for queries); only enabled colliders on active objects take part.
        private static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, bool all)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float length = direction.magnitude;
            if (!(length > 1e-12f) || !(maxDistance >= 0f))
            {
                return hits;
            }
            Vector3 d = direction / length;
            foreach (Collider c in Colliders)
            {
                if (!c.enabled || c.destroyed || !Engine.InWorld(c.gameObject) || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c.Gap(origin) <= radius)
                {
                    if (all && radius > 0f)
                    {
                        hits.Add(new RaycastHit { point = Vector3.zero, normal = -d, distance = 0f, collider = c });
                    }
                }
                else if (c.Cast(origin, d, radius, maxDistance, out float t))
                {
                    Vector3 center = origin + d * t;
                    c.Contact(center, radius, out Vector3 point, out Vector3 normal);
                    hits.Add(new RaycastHit { point = point, normal = normal, distance = t, collider = c });
                }
                if (!all && hits.Count > 1)
                {
                    hits.Sort((a, b) => a.distance.CompareTo(b.distance));
                    hits.RemoveAt(1);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // The simulation step after the scripts' FixedUpdate: moves the bodies that are awake and not kinematic.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in Bodies.ToArray())
            {
                if (!body.destroyed && Engine.InWorld(body.gameObject))
                {
                    body.Step(dt);
                }
            }
        }

        internal static void Reset()
        {
            Colliders.Clear();
            Bodies.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
            bounceThreshold = 2f;
        }
    }
}
