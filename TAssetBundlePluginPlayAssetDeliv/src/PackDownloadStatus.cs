/*
 * Download states reported in PackDownloadProgress.Status, from Pending through Completed, Failed
 * or Canceled.
 */
namespace TAssetBundle.Plugin.PlayAssetDelivery
{
    public enum PackDownloadStatus
    {
        Unknown = 0,
        Pending = 1,
        Downloading = 2,
        Transferring = 3,
        Completed = 4,
        Failed = 5,
        Canceled = 6,
        NotInstalled = 7,
        WaitingForWifi = 8
    }
}
