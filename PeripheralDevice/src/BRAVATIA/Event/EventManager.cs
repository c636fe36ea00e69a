using System.Collections.Generic;

namespace BRAVATIA.Event
{
    /// <summary>
    /// The program's one event bus: listeners register per event and receive the arguments that
    /// Notify was given. A callback registered twice is kept once unless allowDuplicate is set.
    /// </summary>
    public static class EventManager
    {
        private static readonly Dictionary<EventEnum, List<ObjectCallback>> listeners = new Dictionary<EventEnum, List<ObjectCallback>>();

        public static void Register(EventEnum eventType, ObjectCallback callback, bool allowDuplicate = false)
        {
            lock (listeners)
            {
                List<ObjectCallback> list;
                if (!listeners.TryGetValue(eventType, out list))
                {
                    list = new List<ObjectCallback>();
                    listeners.Add(eventType, list);
                }
                if (allowDuplicate || !list.Contains(callback))
                    list.Add(callback);
            }
        }

        public static void Remove(EventEnum eventType, ObjectCallback callback)
        {
            lock (listeners)
            {
                List<ObjectCallback> list;
                if (listeners.TryGetValue(eventType, out list))
                    list.Remove(callback);
            }
        }

        /// <summary>
        /// Calls the listeners registered when the call begins, so one that registers or removes
        /// listeners while it runs changes only later notifications.
        /// </summary>
        public static void Notify(EventEnum eventType, params object[] data)
        {
            ObjectCallback[] targets;
            lock (listeners)
            {
                List<ObjectCallback> list;
                if (!listeners.TryGetValue(eventType, out list))
                    return;
                targets = list.ToArray();
            }
            foreach (ObjectCallback callback in targets)
                callback(data);
        }
    }
}
