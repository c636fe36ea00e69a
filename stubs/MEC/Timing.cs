// Stand-in for the More Effective Coroutines (MEC) library: coroutines that yield floats, driven
// each frame by a hidden object, and a switch that runs a coroutine's next part on a worker thread.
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
                StandIn.RunInBackground(() => RunExternal(coroutine));
                return false;
            }
            if (value > LocalTime)
                resumeAt[coroutine] = value;
            return true;
        }

        // On a worker thread the coroutine runs to its next yield; any yield but another switch
        // brings it back to the host thread, where it waits as that yield says.
        private void RunExternal(IEnumerator<float> coroutine)
        {
            if (!coroutine.MoveNext())
                return;
            float value = coroutine.Current;
            if (float.IsNaN(value))
            {
                StandIn.RunInBackground(() => RunExternal(coroutine));
                return;
            }
            StandIn.Post(() =>
            {
                if (!this)
                    return;
                if (value > LocalTime)
                    resumeAt[coroutine] = value;
                running.Add(coroutine);
            });
        }
    }

    public static class Threading
    {
        /// <summary>
        /// Yielded from a coroutine, runs its next part on a worker thread.
        /// </summary>
        public static float SwitchToExternalThread(ThreadPriority threadPriority = ThreadPriority.Normal)
        {
            return float.NaN;
        }
    }
}
