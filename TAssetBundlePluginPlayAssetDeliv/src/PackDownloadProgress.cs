/*
 * Immutable snapshot of one pack's download state, passed to PlayAssetDelivery.OnDownloadProgress
 * subscribers.
 */
namespace TAssetBundle.Plugin.PlayAssetDelivery
{
    public readonly struct PackDownloadProgress
    {
        public readonly string PackName;
        public readonly long BytesDownloaded;
        public readonly long BytesTotal;
        public readonly PackDownloadStatus Status;
        public readonly string Error;

        public PackDownloadProgress(string packName, long bytesDownloaded, long bytesTotal, PackDownloadStatus status, string error)
        {
            PackName = packName;
            BytesDownloaded = bytesDownloaded;
            BytesTotal = bytesTotal;
            Status = status;
            Error = error;
        }

        /// <summary>
        /// Returns 0 when BytesTotal is zero or negative instead of dividing by it; 512 of 2048
        /// bytes gives 0.25, and the value is not clamped to 1.
        /// </summary>
        public float NormalizedProgress => BytesTotal > 0 ? (float)BytesDownloaded / BytesTotal : 0f;
    }
}
