// Stand-in for the More Effective Coroutines (MEC) library: coroutines that yield floats, driven
// each frame by a hidden object, and a switch that runs the rest of a coroutine on a worker thread.
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
    }

    public class Timing : MonoBehaviour
    {
        private static Timing instance;
        private readonly List<IEnumerator<float>> running = new List<IEnumerator<float>>();
        private readonly Dictionary<IEnumerator<float>, float> resumeAt = new Dictionary<IEnumerator<float>, float>();

        public static float LocalTime => Time.time;

        /// <summary>
        /// The first part runs at once, as MEC does; a yielded time later than now waits until
        /// then, any other number waits for the next frame.
        /// </summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            if (!instance)
            {
                var go = new GameObject("MEC Timing");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Timing>();
            }
            if (instance.Step(coroutine))
                instance.running.Add(coroutine);
            return new CoroutineHandle();
        }

        public static float WaitForSeconds(float seconds)
        {
            return LocalTime + seconds;
        }

        private void Update()
        {
            foreach (IEnumerator<float> coroutine in running.ToArray())
            {
                float due;
                if (resumeAt.TryGetValue(coroutine, out due) && due > LocalTime)
                    continue;
                resumeAt.Remove(coroutine);
                if (!Step(coroutine))
                    running.Remove(coroutine);
            }
        }

        // Runs one part; false once the coroutine ended or moved to a worker thread.
        private bool Step(IEnumerator<float> coroutine)
        {
            if (!coroutine.MoveNext())
                return false;
            float value = coroutine.Current;
            if (float.IsNaN(value))
            {
                new Thread(() => RunExternal(coroutine)) { IsBackground = true, Priority = Threading.priority }.Start();
                return false;
            }
            if (value > LocalTime)
                resumeAt[coroutine] = value;
            return true;
        }

        // On a worker thread a wait is a sleep; a next-frame yield sleeps about a frame.
        private static void RunExternal(IEnumerator<float> coroutine)
        {
            while (coroutine.MoveNext())
            {
                float wait = coroutine.Current - LocalTime;
                Thread.Sleep(wait > 0 ? (int)(wait * 1000) : 15);
            }
        }
    }

    public static class Threading
    {
        internal static ThreadPriority priority = ThreadPriority.Normal;

        /// <summary>
        /// Yielded from a coroutine, moves the rest of it to a worker thread.
        /// </summary>
        public static float SwitchToExternalThread(ThreadPriority threadPriority = ThreadPriority.Normal)
        {
            priority = threadPriority;
            return float.NaN;
        }
    }
}
