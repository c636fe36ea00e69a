// Stand-in for the Unity engine's serializer: which fields it keeps, the field copy of Instantiate, and the
// blank objects a scene gives to serialized fields (scene wiring).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, KeyValuePair<FieldInfo, bool>[]> copyCache = new Dictionary<Type, KeyValuePair<FieldInfo, bool>[]>();

        private static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Whether the engine serializes a value of this type.
        internal static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (element != null)
            {
                return !element.IsArray && !IsList(element) && CanSerialize(element);
            }
            if (t.IsArray || t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)
                || t.Assembly == typeof(object).Assembly || t.Assembly == typeof(Uri).Assembly)
            {
                return false;
            }
            return t.IsSerializable || t.IsValueType && t.Assembly == Engine.StubsAssembly;
        }

        // Public or [SerializeField] instance fields that the engine would serialize, base classes first.
        internal static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
                {
                    List<FieldInfo> list = new List<FieldInfo>();
                    for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                    {
                        list.InsertRange(0, t.GetFields(Declared).Where(IsSerialized));
                    }
                    fieldCache[type] = fields = list.ToArray();
                }
                return fields;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType);
        }

        // The fields Instantiate copies: serialized ones (deep), plus, in stand-in types, plain state (values, strings, objects).
        private static KeyValuePair<FieldInfo, bool>[] CopyPlan(Type type)
        {
            lock (copyCache)
            {
                if (!copyCache.TryGetValue(type, out KeyValuePair<FieldInfo, bool>[] plan))
                {
                    List<KeyValuePair<FieldInfo, bool>> list = new List<KeyValuePair<FieldInfo, bool>>();
                    for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(Declared))
                        {
                            Type ft = f.FieldType;
                            if (IsSerialized(f))
                            {
                                list.Add(new KeyValuePair<FieldInfo, bool>(f, true));
                            }
                            else if (t.Assembly == Engine.StubsAssembly && !f.IsStatic && !f.IsInitOnly && !f.IsLiteral
                                && (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)))
                            {
                                list.Add(new KeyValuePair<FieldInfo, bool>(f, false));
                            }
                        }
                    }
                    copyCache[type] = plan = list.ToArray();
                }
                return plan;
            }
        }

        internal static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<FieldInfo, bool> p in CopyPlan(src.GetType()))
            {
                object v = p.Key.GetValue(src);
                p.Key.SetValue(dst, p.Value ? CopyValue(v, map, 0) : v is Object o && map.TryGetValue(o, out Object n) ? n : v);
            }
            if (src is Behaviour b)
            {
                ((Behaviour)dst).enabledField = b.enabledField;
            }
        }

        // A serialized value as the engine copies it: objects inside the clone remapped, containers and plain classes copied.
        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object n) ? n : o;
                case string _:
                    return v;
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    }
                    return copy;
            }
            Type t = v.GetType();
            if (IsList(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            // A struct is returned as it stands, so Object references inside it keep pointing at
            // the source, not the clone. Past depth 10, the source and the clone share one plain
            // class instance. The engine's copy remaps references inside structs and never shares
            // a plain class instance between source and clone.
            if (t.IsValueType || depth > 10 || !CanSerialize(t))
            {
                return v;
            }
            object result = Engine.New(t);
            foreach (FieldInfo f in Fields(t))
            {
                f.SetValue(result, CopyValue(f.GetValue(v), map, depth + 1));
            }
            return result;
        }

        // Scene wiring: null serialized fields of a project component get what a saved scene would hold.
        internal static void Wire(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.DeclaringType.Assembly == Engine.StubsAssembly || !ReferenceEquals(f.GetValue(c), null))
                {
                    continue;
                }
                Type t = f.FieldType;
                // Unity leaves an unassigned reference field empty. Here a field typed GameObject,
                // Transform or a concrete engine component instead gets a new child object named
                // after the field, parented under the component without keeping world position.
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && t.Assembly == Engine.StubsAssembly && !t.IsAbstract
                    && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour))
                {
                    GameObject blank = new GameObject(f.Name, t == typeof(RectTransform) ? new[] { t } : Type.EmptyTypes);
                    blank.transform.SetParent(c.transform, false);
                    object value = t == typeof(GameObject) ? blank : t == typeof(Transform) || t == typeof(RectTransform) ? blank.transform : (object)blank.AddComponent(t);
                    if (value is Collider collider)
                    {
                        // A blank stands for a collider elsewhere in the scene, so it is no shape of its own until enabled.
                        collider.enabled = false;
                    }
                    f.SetValue(c, value);
                }
                else if (!typeof(Object).IsAssignableFrom(t))
                {
                    f.SetValue(c, Blank(t, 0));
                }
            }
        }

        // The value a scene holds for a serialized field left empty: "", empty containers, plain classes with such fields.
        private static object Blank(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return string.Empty;
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            if (t.IsValueType || depth > 7 || typeof(Object).IsAssignableFrom(t))
            {
                return null;
            }
            object o = Engine.New(t);
            foreach (FieldInfo f in Fields(t))
            {
                if (f.GetValue(o) == null && !f.FieldType.IsValueType)
                {
                    f.SetValue(o, Blank(f.FieldType, depth + 1));
                }
            }
            return o;
        }
    }
}
