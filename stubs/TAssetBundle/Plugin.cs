// Stand-in for the TAssetBundle asset's plug-in interfaces and the host part that runs plug-ins:
// it finds the project's plug-ins and the [PluginModule] classes, and uses a module's provider only when the module is available.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace TAssetBundle
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginModuleAttribute : Attribute
    {
        public Type PluginType { get; }
        public int Order { get; }

        public PluginModuleAttribute(Type pluginType, int order)
        {
            PluginType = pluginType;
            Order = order;
        }
    }

    public abstract class PluginBase : ScriptableObject
    {
        // In the editor this marks the asset for saving; at run time there is nothing to save.
        public void MarkAsDirty()
        {
        }
    }

    public interface IPluginModule
    {
        bool IsAvailable { get; }
        void SetOwner(PluginBase owner);
    }

    public abstract class PluginModuleBase<T> : IPluginModule where T : PluginBase
    {
        public T Owner { get; private set; }

        public virtual bool IsAvailable => true;

        void IPluginModule.SetOwner(PluginBase owner)
        {
            Owner = (T)owner;
        }
    }

    public interface IAssetBundleManager
    {
        bool EnableDebuggingLog { get; }
    }

    public interface IAssetBundleProviderPluginModule
    {
        IAssetBundleProvider CreateAssetBundleProvider(IAssetBundleManager manager);
    }

    public interface IAssetBundleProvider
    {
        bool IsSupported(AssetBundleRuntimeInfo info);
        Task<bool> IsCached(AssetBundleRuntimeInfo info);
        Task<AssetBundle> LoadAssetBundle(InnerOperations innerOperations, AssetBundleRuntimeInfo info);
    }

    public abstract class AssetBundleProviderBase : IAssetBundleProvider
    {
        protected IAssetBundleManager Manager { get; }

        protected AssetBundleProviderBase(IAssetBundleManager manager)
        {
            Manager = manager;
        }

        public abstract bool IsSupported(AssetBundleRuntimeInfo info);
        public abstract Task<bool> IsCached(AssetBundleRuntimeInfo info);
        public abstract Task<AssetBundle> LoadAssetBundle(InnerOperations innerOperations, AssetBundleRuntimeInfo info);
    }

    public class InnerOperations
    {
    }

    public class AssetBundleRuntimeInfo
    {
        public string AssetBundleName { get; set; }
        public string HashString { get; set; }
        public Dictionary<string, string> CustomData { get; } = new Dictionary<string, string>();

        public bool TryGetCustomData(string key, out string value)
        {
            return CustomData.TryGetValue(key, out value);
        }
    }

    public static class PluginHost
    {
        /// <summary>
        /// Builds the providers of every available module whose plug-in is among the given ones, in
        /// the modules' order.
        /// </summary>
        public static List<IAssetBundleProvider> CreateProviders(IAssetBundleManager manager, IEnumerable<PluginBase> plugins)
        {
            var providers = new List<IAssetBundleProvider>();
            var modules = LoadedTypes()
                .Select(t => new { Type = t, Attr = t.GetCustomAttribute<PluginModuleAttribute>() })
                .Where(m => m.Attr != null)
                .OrderBy(m => m.Attr.Order);
            foreach (var m in modules)
            {
                foreach (var plugin in plugins.Where(p => m.Attr.PluginType.IsInstanceOfType(p)))
                {
                    var module = (IPluginModule)Activator.CreateInstance(m.Type, true);
                    module.SetOwner(plugin);
                    if (!module.IsAvailable)
                    {
                        Logger.Log("plugin module " + m.Type.Name + " is not available");
                        continue;
                    }
                    if (module is IAssetBundleProviderPluginModule providerModule)
                        providers.Add(providerModule.CreateAssetBundleProvider(manager));
                }
            }
            return providers;
        }

        /// <summary>The plug-ins the project holds: one of each plug-in class in the loaded assemblies.</summary>
        public static List<PluginBase> ProjectPlugins()
        {
            return LoadedTypes().Where(t => typeof(PluginBase).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (PluginBase)ScriptableObject.CreateInstance(t)).ToList();
        }

        private static IEnumerable<Type> LoadedTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } });
        }
    }
}
