// Stand-in for the Vectrosity line-drawing library's VectorLine: a line of 2D screen points with a
// width and a color that it measures and hit-tests; nothing is rendered. Its enums (LineType, Joins,
// EndCap) are the project's own copy in 004, so they are taken here as System.Enum values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        private static readonly Dictionary<string, Texture2D[]> endCaps = new Dictionary<string, Texture2D[]>();

        private readonly string lineType;

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, Enum lineType, Enum joins = null)
        {
            this.name = name;
            points2 = points ?? new List<Vector2>();
            this.texture = texture;
            lineWidth = width;
            this.lineType = lineType?.ToString();
        }

        public string name { get; set; }
        public List<Vector2> points2 { get; set; }
        public Texture texture { get; set; }
        public float lineWidth { get; set; }
        public Color32 color { get; set; } = new Color32(255, 255, 255, 255);
        public int endPointsUpdate { get; set; }
        public bool isDestroyed { get; private set; }
        public GameObject canvas { get; private set; }
        public GameObject mask { get; private set; }

        // A cap set up by SetEndCap, by name; another name logs an error, as the cap cannot be drawn.
        private string endCapName;

        public string endCap
        {
            get { return endCapName; }
            set
            {
                if (!string.IsNullOrEmpty(value) && !endCaps.ContainsKey(value))
                {
                    Debug.LogError("VectorLine: end cap \"" + value + "\" not found");
                    return;
                }
                endCapName = value;
            }
        }

        public static void SetEndCap(string name, Enum capType, Texture2D lineTexture, Texture2D capTexture)
        {
            endCaps[name] = new[] { lineTexture, capTexture };
        }

        public void SetCanvas(GameObject canvasObject) { canvas = canvasObject; }
        public void SetCanvas(Canvas canvasComponent) { canvas = canvasComponent != null ? canvasComponent.gameObject : null; }
        public void SetMask(GameObject maskObject) { mask = maskObject; }

        // Drawing is the renderer's part; the points are what the line shows.
        public void Draw()
        {
        }

        // The summed length of the segments: every pair for a continuous line, pairs 0-1, 2-3... for
        // a discrete one, nothing for points.
        public float GetLength()
        {
            if (lineType == "Points")
            {
                return 0f;
            }
            int step = lineType == "Discrete" ? 2 : 1;
            float length = 0f;
            for (int i = 0; i + 1 < points2.Count; i += step)
            {
                length += Vector2.Distance(points2[i], points2[i + 1]);
            }
            return length;
        }

        // Whether the point lies on the drawn line, within half its width.
        public bool Selected(Vector2 p)
        {
            float reach = lineWidth * 0.5f;
            if (lineType == "Points" || points2.Count == 1)
            {
                return points2.Exists(q => Vector2.Distance(p, q) <= reach);
            }
            int step = lineType == "Discrete" ? 2 : 1;
            for (int i = 0; i + 1 < points2.Count; i += step)
            {
                Vector2 a = points2[i];
                Vector2 ab = points2[i + 1] - a;
                float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
                if (Vector2.Distance(p, a + ab * t) <= reach)
                {
                    return true;
                }
            }
            return false;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line != null)
            {
                line.isDestroyed = true;
            }
            line = null;
        }

        public static void Destroy(List<VectorLine> lines)
        {
            if (lines == null)
            {
                return;
            }
            foreach (VectorLine line in lines)
            {
                if (line != null)
                {
                    line.isDestroyed = true;
                }
            }
        }
    }
}
