// Stand-in for the Unity engine's MonoBehaviour: coroutines and Invoke timers of a script component.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives script components coroutines and Invoke timers. Coroutine starts and stops are handed
    /// to Coroutines, matched on the component and then on the routine, the handle or the method
    /// name. Invoke calls queue entries in Invokes, and Run fires the due ones against
    /// Time.timeAsDouble. Run moves a repeating entry on by its rate, at most 100 times in one
    /// call, and removes cancelled entries afterwards.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.Method(GetType(), methodName, -1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
            return Coroutines.Start(this, (IEnumerator)Engine.Call(this, m, args), methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.method == methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f)
            {
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            }
            Invokes.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName ?? string.Empty); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName ?? string.Empty); }

        public static void print(object message) { Debug.Log(message); }
    }

    // The Invoke timers of all scripts, on the scaled clock; they fire after the coroutines of a frame.
    internal static class Invokes
    {
        private sealed class Entry
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
            internal double rate;
            internal bool cancelled;
        }

        private static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            entries.Add(new Entry { owner = owner, name = name, due = Time.timeAsDouble + time, rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Entry e in entries.Where(e => e.owner == owner && (name == null || e.name == name)))
            {
                e.cancelled = true;
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return entries.Any(e => !e.cancelled && e.owner == owner && (name == null || e.name == name));
        }

        internal static void Run()
        {
            double now = Time.timeAsDouble + 1e-6;
            foreach (Entry e in entries.ToArray())
            {
                for (int n = 0; !e.cancelled && e.due <= now && n < 100; n++)
                {
                    if (e.owner == null)
                    {
                        e.cancelled = true;
                        break;
                    }
                    if (e.rate > 0)
                    {
                        e.due += e.rate;
                    }
                    else
                    {
                        e.cancelled = true;
                    }
                    MethodInfo m = Engine.Method(e.owner.GetType(), e.name, 0);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                    }
                    Engine.Call(e.owner, m);
                }
            }
            entries.RemoveAll(e => e.cancelled);
        }

        internal static void Reset() { entries.Clear(); }
    }
}
