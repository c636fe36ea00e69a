/*
 * Delivery modes; bundles tagged None (0) are not supported by PADAssetBundleProvider.
 */
namespace TAssetBundle.Plugin.PlayAssetDelivery
{
    public enum DeliveryType
    {
        None = 0,
        InstallTime = 1,
        FastFollow = 2,
        OnDemand = 3
    }
}
