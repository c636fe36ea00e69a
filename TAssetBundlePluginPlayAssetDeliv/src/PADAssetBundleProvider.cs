/*
 * Asset bundle provider for Play Asset Delivery that claims a bundle when its runtime info carries
 * a deliveryType custom value other than the None code.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace TAssetBundle.Plugin.PlayAssetDelivery
{
    public class PADAssetBundleProvider : AssetBundleProviderBase
    {
        private readonly PlayAssetDelivery _plugin;

        public PADAssetBundleProvider(PlayAssetDelivery plugin, IAssetBundleManager manager) : base(manager)
        {
            _plugin = plugin;
        }

        private bool DebugLog => Manager.EnableDebuggingLog;

        public override bool IsSupported(AssetBundleRuntimeInfo info)
        {
            // The check compares text, not a parsed number: "3" (OnDemand) is supported, "0" is
            // not, and a missing deliveryType key returns false; any other text, even non-numeric,
            // counts as supported.
            if (info.TryGetCustomData("deliveryType", out string deliveryTypeStr))
            {
                return deliveryTypeStr != ((int)DeliveryType.None).ToString();
            }
            return false;
        }

        public override Task<bool> IsCached(AssetBundleRuntimeInfo info)
        {
            return Task.FromResult(false);
        }

        public override async Task<AssetBundle> LoadAssetBundle(InnerOperations innerOperations, AssetBundleRuntimeInfo info)
        {
            await Task.CompletedTask;
            return null;
        }
    }
}
