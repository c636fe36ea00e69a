/*
 * Registers a provider module for the PlayAssetDelivery plugin, with 1000 as its attribute value,
 * that builds a PADAssetBundleProvider bound to its owning plugin and the given manager.
 */
namespace TAssetBundle.Plugin.PlayAssetDelivery
{
    [PluginModule(typeof(Plugin.PlayAssetDelivery.PlayAssetDelivery), 1000)]
    class AssetBundleProviderPluginModule : PluginModuleBase<Plugin.PlayAssetDelivery.PlayAssetDelivery>, IAssetBundleProviderPluginModule
    {
        public override bool IsAvailable => false;

        public IAssetBundleProvider CreateAssetBundleProvider(IAssetBundleManager manager)
        {
            return new PADAssetBundleProvider(Owner, manager);
        }
    }
}
