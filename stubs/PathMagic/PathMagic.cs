// Stand-in for the PathMagic camera-path asset (Jacovone): Play moves the target along the
// waypoints over the duration, a step each frame; at the end it stops and calls EndCallback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jacovone
{
    public class PathMagic : MonoBehaviour
    {
        private float elapsed;

        // The path (the host sets it, as the scene would): points, duration, and the moved object
        // (this object when none).
        public List<Vector3> waypoints = new List<Vector3>();
        public float duration = 1f;
        public Transform target;

        public Action EndCallback;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            elapsed = 0f;
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            elapsed += Time.deltaTime;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            Transform moved = target != null ? target : transform;
            if (waypoints.Count > 0)
            {
                float along = t * (waypoints.Count - 1);
                int i = Mathf.Min((int)along, Mathf.Max(waypoints.Count - 2, 0));
                moved.position = waypoints.Count == 1 ? waypoints[0] : Vector3.Lerp(waypoints[i], waypoints[i + 1], along - i);
            }
            if (t >= 1f)
            {
                isPlaying = false;
                EndCallback?.Invoke();
            }
        }
    }
}
