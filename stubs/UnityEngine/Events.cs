// Stand-in for the Unity engine's UnityEngine.Events (UnityAction delegates, UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // Listeners added by code (the persistent, inspector-set ones do not exist without scenes).
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { Listeners.Remove(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray())
            {
                call();
            }
        }

        private List<UnityAction> Listeners => listeners ?? (listeners = new List<UnityAction>());
    }
}
