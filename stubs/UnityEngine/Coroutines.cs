// Stand-in for the Unity engine's coroutine scheduler and yield instructions (YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil, WaitWhile, CustomYieldInstruction,
// Coroutine, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // As in the engine, a custom instruction is an enumerator that keeps yielding while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double until = -1;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    until = Time.realtimeSinceStartupAsDouble + waitTime;
                }
                if (Time.realtimeSinceStartupAsDouble + 1e-6 < until)
                {
                    return true;
                }
                until = -1;
                return false;
            }
        }

        public override void Reset() { until = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int phase;
        internal Func<bool> ready;
        internal Coroutine awaited;

        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        private readonly object gate = new object();
        private volatile bool done;
        private volatile float progressValue;
        private Action<AsyncOperation> handlers;

        public bool isDone => done;
        public float progress => progressValue;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        // A handler added after completion is called on the next frame.
        public event Action<AsyncOperation> completed
        {
            add
            {
                bool now;
                lock (gate)
                {
                    now = done;
                    if (!now)
                    {
                        handlers += value;
                    }
                }
                // Unlike Unity, which calls a handler added after completion synchronously inside
                // the add, this stub posts the call, so it runs only after add has returned.
                if (now)
                {
                    StandIn.Post(() => value(this));
                }
            }
            remove
            {
                lock (gate)
                {
                    handlers -= value;
                }
            }
        }

        // Thread-safe.
        internal void SetProgress(float value) { progressValue = value; }

        // Thread-safe: the operation completes on the host thread at the next frame boundary.
        internal void Complete() { StandIn.Post(Finish); }

        // On the host thread: completes at once and calls the handlers.
        internal void Finish()
        {
            Action<AsyncOperation> h;
            lock (gate)
            {
                if (done)
                {
                    return;
                }
                progressValue = 1f;
                done = true;
                h = handlers;
                handlers = null;
            }
            foreach (Action<AsyncOperation> d in h?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    d(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    // Runs the coroutines of all scripts in the engine's order: after Update (Normal), after each FixedUpdate step
    // (Fixed) and at the end of the frame (EndOfFrame).
    internal static class Coroutines
    {
        internal const int Normal = 0, EndOfFrame = 1, Fixed = 2;
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static int currentPhase = -1;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null.");
                return null;
            }
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine up to its next wait; a yielded enumerator runs inline as a sub-coroutine.
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    foreach (Coroutine waiter in running.FindAll(c => c.awaited == co && !c.done && c.owner != null))
                    {
                        waiter.awaited = null;
                        Step(waiter);
                    }
                    return;
                }
                IEnumerator e = co.stack.Peek();
                bool moved;
                try
                {
                    moved = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex, co.owner);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                Wait(co, y);
                return;
            }
        }

        private static void Wait(Coroutine co, object y)
        {
            int frame = Time.frameCount - (StandIn.InFrame ? 0 : 1);
            co.phase = Normal;
            co.awaited = null;
            switch (y)
            {
                case WaitForSeconds w:
                    double until = Time.timeAsDouble + w.seconds - 1e-6;
                    co.ready = () => Time.frameCount > frame && Time.timeAsDouble >= until;
                    break;
                case WaitForEndOfFrame _:
                    co.phase = EndOfFrame;
                    bool late = currentPhase == EndOfFrame;
                    co.ready = () => !late || Time.frameCount > frame;
                    break;
                case WaitForFixedUpdate _:
                    co.phase = Fixed;
                    int step = Engine.fixedSteps;
                    co.ready = () => Engine.fixedSteps > step;
                    break;
                case Coroutine other:
                    co.awaited = other;
                    co.ready = () => other.done;
                    break;
                case AsyncOperation op:
                    co.ready = () => op.isDone;
                    break;
                default:
                    co.ready = () => Time.frameCount > frame;
                    break;
            }
        }

        internal static void Run(int phase)
        {
            int previous = currentPhase;
            currentPhase = phase;
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.phase != phase)
                {
                    continue;
                }
                if (co.owner == null)
                {
                    co.done = true;
                }
                else if (co.ready())
                {
                    Step(co);
                }
            }
            running.RemoveAll(c => c.done);
            currentPhase = previous;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner) && match(co))
                {
                    co.done = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

        internal static void Reset() { running.Clear(); }
    }
}
