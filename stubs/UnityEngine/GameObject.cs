// Stand-in for the Unity engine's GameObject: name, layer, tag, active state, components, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal SceneData sceneData;
        internal bool isAsset;
        private bool activeSelfValue = true;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Register(this);
            components = components ?? Type.EmptyTypes;
            tr = (Transform)Engine.Create(this, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components)
            {
                if (t != typeof(Transform) && t != typeof(RectTransform))
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept in this stub, unlike Unity, which reports an error for a layer outside 0
        /// to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any string is kept as a tag and null becomes "Untagged", unlike Unity, which raises an
        /// error for a tag that is not defined in the project.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value ?? "Untagged"; } }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(sceneData);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            bool was = Engine.InWorld(this);
            activeSelfValue = value;
            Engine.ActiveChanged(this, was);
        }

        internal void SetActiveRaw(bool value) { activeSelfValue = value; }

        // AddComponent<RectTransform>() turns the object's Transform into a RectTransform, keeping its place.
        internal RectTransform MakeRectTransform()
        {
            if (tr is RectTransform rect)
            {
                return rect;
            }
            Transform old = tr;
            rect = (RectTransform)Engine.Create(this, typeof(RectTransform));
            components.Remove(rect);
            components[0] = rect;
            rect.CopyLocal(old);
            rect.TakePlaceOf(old);
            old.destroyed = true;
            tr = rect;
            return rect;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(components.OfType<T>()); }
        public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
        public T GetComponentInChildren<T>() { return InChildren(false).OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return InChildren(includeInactive).OfType<T>().FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return InChildren(false).FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return InChildren(includeInactive).FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponentsInChildren<T>() { return InChildren(false).OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(includeInactive).OfType<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(InChildren(includeInactive).OfType<T>()); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return InChildren(includeInactive).Where(type.IsInstanceOfType).ToArray(); }
        public T GetComponentInParent<T>() { return InParents(false).OfType<T>().FirstOrDefault(); }
        public T GetComponentInParent<T>(bool includeInactive) { return InParents(includeInactive).OfType<T>().FirstOrDefault(); }
        public Component GetComponentInParent(Type type) { return InParents(false).FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return InParents(includeInactive).OfType<T>().ToArray(); }

        // Depth first; without includeInactive only objects active in the hierarchy count.
        internal IEnumerable<Component> InChildren(bool includeInactive)
        {
            return Engine.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).ToList();
        }

        internal IEnumerable<Component> InParents(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            for (Transform t = tr; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    list.AddRange(t.gameObject.components);
                }
            }
            return list;
        }

        /// <summary>
        /// A tag that is not defined just gives false in this stub, unlike Unity, which raises an
        /// error.
        /// </summary>
        public bool CompareTag(string tag) { return tagValue == tag; }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Deliver(new[] { this }, methodName, value, options); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Deliver(Engine.Hierarchy(this), methodName, parameter, options); }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = tr; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            Deliver(chain, methodName, value, options);
        }

        // Calls the method by name on every MonoBehaviour of the active objects; inactive objects get no messages.
        private static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in targets.Where(g => Engine.InWorld(g)).ToList())
            {
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                {
                    System.Reflection.MethodInfo method = Engine.Method(m.GetType(), methodName, -1);
                    if (method == null || m.destroyed)
                    {
                        continue;
                    }
                    received = true;
                    Engine.Call(m, method, method.GetParameters().Length == 0 ? new object[0] : new[] { value });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Active objects in scenes only; "A/B" looks for B under an object A, "/A/B" for B under a root A.
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (g.name != first || !Engine.InWorld(g) || rooted && g.tr.parent != null)
                {
                    continue;
                }
                if (slash < 0)
                {
                    return g;
                }
                Transform t = g.tr.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which raises
        /// an error.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tagValue == tag && Engine.InWorld(g)).ToArray(); }
    }
}
