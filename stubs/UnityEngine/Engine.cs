// Stand-in for the Unity engine's native core: the object registry, lifecycle calls, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly Assembly StubsAssembly = typeof(Engine).Assembly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<Component> pendingStart = new List<Component>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<double, Object>> timedDestroy = new List<KeyValuePair<double, Object>>();
        internal static int fixedSteps;

        // Objects made while a scene or prefab is built, or while a clone is made, wait for Awake/OnEnable until the batch ends.
        private sealed class Batch
        {
            internal SceneData scene;
            internal bool asset;
            internal bool wire;
            internal readonly List<Component> created = new List<Component>();
            internal readonly List<Component> toWire = new List<Component>();
        }

        private static readonly Stack<Batch> batches = new Stack<Batch>();

        internal static SceneData TargetScene => batches.Count > 0 ? batches.Peek().scene : SceneManager.Active;
        internal static bool TargetAsset => batches.Count > 0 && batches.Peek().asset;

        internal static bool InWorld(GameObject go)
        {
            return !go.destroyed && !go.isAsset && go.activeInHierarchy;
        }

        internal static void RunBatch(SceneData scene, bool asset, bool wire, Action body)
        {
            BeginBatch(scene, asset, wire);
            try
            {
                body();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndBatch();
            }
        }

        private static void BeginBatch(SceneData scene, bool asset, bool wire)
        {
            batches.Push(new Batch { scene = scene, asset = asset, wire = wire });
        }

        private static void EndBatch()
        {
            Batch b = batches.Peek();
            for (int i = 0; b.wire && i < b.toWire.Count; i++)
            {
                Serialization.Wire(b.toWire[i]);
            }
            batches.Pop();
            if (batches.Count > 0 && !b.asset)
            {
                batches.Peek().created.AddRange(b.created);
                return;
            }
            foreach (Component c in b.created)
            {
                Wake(c);
            }
        }

        internal static void Register(GameObject go)
        {
            go.sceneData = TargetScene;
            go.isAsset = TargetAsset;
            objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(RectTransform))
            {
                return go.MakeRectTransform();
            }
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                {
                    if (t != null && go.GetComponent(t) == null)
                    {
                        AddComponent(go, t);
                    }
                }
            }
            Component c = Create(go, type);
            if (batches.Count == 0)
            {
                Wake(c);
            }
            else if (batches.Peek().wire)
            {
                batches.Peek().toWire.Add(c);
            }
            return c;
        }

        // Makes and attaches a component without lifecycle calls (they follow in Wake).
        internal static Component Create(GameObject go, Type type)
        {
            Component c = (Component)New(type);
            c.go = go;
            c.hooks = Hooks.Of(type);
            go.components.Add(c);
            components.Add(c);
            if (batches.Count > 0)
            {
                c.batched = true;
                batches.Peek().created.Add(c);
            }
            return c;
        }

        internal static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return FormatterServices.GetUninitializedObject(t);
            }
        }

        private static void Wake(Component c)
        {
            c.batched = false;
            if (c.destroyed || !InWorld(c.go))
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, c.hooks.Awake);
            }
            if (!c.destroyed && InWorld(c.go))
            {
                Enable(c);
            }
        }

        internal static void WakeAsset(Object o)
        {
            Hooks h = Hooks.Of(o.GetType());
            Call(o, h.Awake);
            Call(o, h.OnEnable);
        }

        internal static void Enable(Component c)
        {
            if (c.enabledNotified || c.destroyed || !c.awoken || c is Behaviour b && !b.enabledField)
            {
                return;
            }
            c.enabledNotified = true;
            Call(c, c.hooks.OnEnable);
            if (!c.started)
            {
                pendingStart.Add(c);
            }
        }

        internal static void Disable(Component c)
        {
            if (c.enabledNotified)
            {
                c.enabledNotified = false;
                Call(c, c.hooks.OnDisable);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.batched || !b.awoken || b.destroyed || !InWorld(b.go))
            {
                return;
            }
            if (b.enabledField)
            {
                Enable(b);
            }
            else
            {
                Disable(b);
            }
        }

        // Called after a change of activeSelf or parent: Awake/OnEnable or OnDisable down the hierarchy.
        internal static void ActiveChanged(GameObject go, bool wasInWorld)
        {
            bool now = InWorld(go);
            if (now == wasInWorld)
            {
                return;
            }
            foreach (GameObject g in Hierarchy(go))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!now)
                    {
                        Disable(c);
                        if (c is MonoBehaviour m)
                        {
                            Coroutines.StopAll(m);
                        }
                    }
                    else if (!c.batched && InWorld(g))
                    {
                        if (!c.awoken)
                        {
                            c.awoken = true;
                            Call(c, c.hooks.Awake);
                        }
                        if (InWorld(g))
                        {
                            Enable(c);
                        }
                    }
                }
            }
        }

        internal static List<GameObject> Hierarchy(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(go.transform, list);
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                Collect(child, list);
            }
        }

        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, target as Object);
            }
            return null;
        }

        internal static void RunStarts()
        {
            // Starts queued by other Starts run in further rounds, but at most 100 rounds run per
            // call and anything still pending waits for the next call, a cap Unity does not have.
            for (int round = 0; pendingStart.Count > 0 && round < 100; round++)
            {
                Component[] due = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Component c in due)
                {
                    if (c.started || c.destroyed || !c.enabledNotified)
                    {
                        continue;
                    }
                    c.started = true;
                    if (Call(c, c.hooks.Start) is IEnumerator routine && c is MonoBehaviour m)
                    {
                        m.StartCoroutine(routine);
                    }
                }
            }
        }

        internal static void RunUpdates(Func<Hooks, MethodInfo> pick)
        {
            for (int i = 0, n = components.Count; i < n; i++)
            {
                Component c = components[i];
                MethodInfo m = pick(c.hooks);
                if (m != null && c.started && c.enabledNotified && !c.destroyed)
                {
                    Call(c, m);
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (t > 0f)
            {
                timedDestroy.Add(new KeyValuePair<double, Object>(Time.timeAsDouble + t, obj));
            }
            else if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void ProcessDestroys()
        {
            double now = Time.timeAsDouble + 1e-6;
            pendingDestroy.AddRange(timedDestroy.Where(e => e.Key <= now).Select(e => e.Value));
            timedDestroy.RemoveAll(e => e.Key <= now);
            while (pendingDestroy.Count > 0)
            {
                Object[] due = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = Hierarchy(go);
                List<Component> comps = all.SelectMany(g => g.components).ToList();
                comps.ForEach(Disable);
                foreach (Component c in comps)
                {
                    if (c.awoken && !c.destroyed)
                    {
                        Call(c, c.hooks.OnDestroy);
                    }
                }
                comps.ForEach(Kill);
                all.ForEach(g => g.destroyed = true);
                go.transform.Detach();
            }
            else if (obj is Transform tr)
            {
                Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                Disable(c);
                if (c.awoken)
                {
                    Call(c, c.hooks.OnDestroy);
                }
                Kill(c);
                c.go.components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Hooks h = Hooks.Of(obj.GetType());
                    Call(obj, h.OnDisable);
                    Call(obj, h.OnDestroy);
                }
                obj.destroyed = true;
            }
        }

        private static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                Coroutines.StopAll(m);
                Invokes.Cancel(m, null);
            }
        }

        // The host's end of a run: OnApplicationQuit to every component, then everything is destroyed.
        internal static void Quit()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.awoken && !c.destroyed)
                {
                    Call(c, c.hooks.OnApplicationQuit);
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isAsset && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
        }

        // Drops every object; only OnDestroy is called.
        internal static void Reset()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.awoken && !c.destroyed)
                {
                    Call(c, c.hooks.OnDestroy);
                }
                Kill(c);
            }
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            components.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            batches.Clear();
            fixedSteps = 0;
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                found.AddRange(objects.Where(g => !g.destroyed && !g.isAsset && (includeInactive || g.activeInHierarchy)));
            }
            found.AddRange(components.Where(c => !c.destroyed && !c.go.isAsset && type.IsInstanceOfType(c) && (includeInactive || c.go.activeInHierarchy)));
            return found;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    WakeAsset(copy);
                }
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            BeginBatch(parent != null ? parent.gameObject.sceneData : TargetScene, parent != null ? parent.gameObject.isAsset : TargetAsset, false);
            try
            {
                GameObject root = CloneTree(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs)
                {
                    Serialization.CopyComponent(p.Key, p.Value, map);
                }
                Transform st = source.transform, rt = root.transform;
                if (parent == null)
                {
                    rt.localPosition = position ?? st.position;
                    rt.localRotation = rotation ?? st.rotation;
                }
                else
                {
                    rt.SetParent(parent, false);
                    if (position != null)
                    {
                        rt.position = position.Value;
                        rt.rotation = rotation.Value;
                    }
                    else if (worldSpace)
                    {
                        rt.position = st.position;
                        rt.rotation = st.rotation;
                    }
                }
                return original is Component ? map[original] : root;
            }
            finally
            {
                EndBatch();
            }
        }

        private static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.layer = s.layer;
            g.tag = s.tag;
            g.SetActiveRaw(s.activeSelf);
            map[s] = g;
            foreach (Component c in s.components)
            {
                Component d = c is Transform ? g.transform : Create(g, c.GetType());
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            g.transform.CopyLocal(s.transform);
            if (parent != null)
            {
                g.transform.Attach(parent);
            }
            foreach (Transform child in s.transform.children.ToArray())
            {
                CloneTree(child.gameObject, g.transform, map, pairs);
            }
            return g;
        }

        // Lifecycle messages of a type, found by name at any visibility (cached per type).
        internal sealed class Hooks
        {
            private static readonly Dictionary<Type, Hooks> cache = new Dictionary<Type, Hooks>();
            internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnRenderObject, OnDisable, OnDestroy, OnApplicationQuit;

            internal static Hooks Of(Type t)
            {
                lock (cache)
                {
                    if (!cache.TryGetValue(t, out Hooks h))
                    {
                        cache[t] = h = new Hooks
                        {
                            Awake = Method(t, "Awake", 0),
                            OnEnable = Method(t, "OnEnable", 0),
                            Start = Method(t, "Start", 0),
                            FixedUpdate = Method(t, "FixedUpdate", 0),
                            Update = Method(t, "Update", 0),
                            LateUpdate = Method(t, "LateUpdate", 0),
                            OnRenderObject = Method(t, "OnRenderObject", 0),
                            OnDisable = Method(t, "OnDisable", 0),
                            OnDestroy = Method(t, "OnDestroy", 0),
                            OnApplicationQuit = Method(t, "OnApplicationQuit", 0),
                        };
                    }
                    return h;
                }
            }
        }

        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // The most derived instance method of that name with that many parameters (-1: none or one), at any visibility.
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + parameters;
            lock (methods)
            {
                if (methods.TryGetValue(key, out MethodInfo found))
                {
                    return found;
                }
                for (Type t = type; found == null && t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition)
                        .OrderBy(m => m.GetParameters().Length)
                        .FirstOrDefault(m => parameters < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == parameters);
                }
                methods[key] = found;
                return found;
            }
        }
    }
}
