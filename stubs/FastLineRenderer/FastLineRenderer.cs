// Stand-in for the Fast Line Renderer asset (DigitalRuby): lines are built point by point and shown
// from Apply on; nothing is rendered. Its enums are the project's own copy in 006, so LineJoin is
// held as a System.Enum. Lines may be built on a worker thread (BallLineManager does).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.FastLineRenderer
{
    public class FastLineRendererProperties
    {
        public Vector3 Start;
        public Vector3 End;
        public float Radius;
        public Color32 Color = new Color32(255, 255, 255, 255);
        public float GlowIntensityMultiplier;
        public Enum LineJoin;
    }

    public class FastLineRenderer : MonoBehaviour
    {
        private readonly object gate = new object();
        private readonly List<List<Vector3>> building = new List<List<Vector3>>();
        private List<Vector3[]> applied = new List<Vector3[]>();

        public Camera Camera;

        // The lines shown since the last Apply, each as its points (for the host).
        public List<Vector3[]> AppliedLines
        {
            get
            {
                lock (gate)
                {
                    return new List<Vector3[]>(applied);
                }
            }
        }

        // A line from Start to End.
        public void StartLine(FastLineRendererProperties props)
        {
            lock (gate)
            {
                building.Add(new List<Vector3> { props.Start, props.End });
            }
        }

        // The line goes on to Start.
        public void AppendLine(FastLineRendererProperties props)
        {
            lock (gate)
            {
                if (building.Count == 0)
                {
                    building.Add(new List<Vector3>());
                }
                building[building.Count - 1].Add(props.Start);
            }
        }

        // The line ends at Start.
        public void EndLine(FastLineRendererProperties props) { AppendLine(props); }

        // The lines built so far are shown, in place of the earlier ones.
        public void Apply()
        {
            lock (gate)
            {
                applied = building.ConvertAll(line => line.ToArray());
            }
        }

        public void Reset()
        {
            lock (gate)
            {
                building.Clear();
                applied.Clear();
            }
        }
    }
}
