/*
 * Plugin settings asset holding asset pack presets, a hidden app-bundle build flag and a static
 * progress event shared by every instance.
 */
using System;
using UnityEngine;

namespace TAssetBundle.Plugin.PlayAssetDelivery
{
    [CreateAssetMenu(menuName = "TAssetBundle/Plugin/Play Asset Delivery")]
    public class PlayAssetDelivery : PluginBase
    {
        [Header("Play Asset Delivery (Android Only)")]
        public string[] assetPackPresets = new string[0];

        [HideInInspector] [SerializeField] private bool buildAppBundle;

        public bool BuildAppBundle => buildAppBundle;

        public void SetBuildAppBundle(bool value)
        {
            // Marks the asset dirty only when the value actually changes.
            if (buildAppBundle != value)
            {
                buildAppBundle = value;
                MarkAsDirty();
            }
        }

        public static event Action<PackDownloadProgress> OnDownloadProgress;

        internal static void NotifyDownloadProgress(in PackDownloadProgress progress)
        {
            // The local copy keeps the null check and the call on the same delegate; a throwing
            // subscriber is logged as a warning and stops the rest of the invocation list.
            var handler = OnDownloadProgress;
            if (handler == null) return;
            try { handler(progress); }
            catch (Exception ex) { Logger.Warning($"PAD OnDownloadProgress subscriber threw: {ex}"); }
        }
    }
}
