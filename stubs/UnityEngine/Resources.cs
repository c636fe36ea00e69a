// Stand-in for the Unity engine's TextAsset and Resources: Resources.Load finds only what the host registered.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? string.Empty); }
        internal TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }

        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => (byte[])data.Clone();
        public long dataSize => data.Length;

        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (StandIn.TryGetAsset(StandIn.Resources, path, out Object asset))
            {
                if (systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return go.GetComponent(systemTypeInstance);
                }
            }
            Debug.LogWarning("[StandIn] Resources.Load: nothing registered for " + path + " (" + systemTypeInstance.Name + ")");
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The load happens at once, so the request is already complete when it is returned,
            // unlike Unity, which finishes it over later frames.
            ResourceRequest request = new ResourceRequest { asset = Load(path, type) };
            request.Complete();
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>
        /// Nothing is released in this stub, unlike Unity.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
