/*
 * Derives Play Asset Delivery pack names and bundle paths. GenerateAssetPackName picks a bundle's
 * folder, or the bundle name when it has none, and GenerateAssetPackNameFromParentPath turns that
 * into a sanitized leaf name plus a hash of the whole path. The path helpers place each bundle's
 * hashed file name under an assetpack folder.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TAssetBundle.Plugin.PlayAssetDelivery
{
    public static class PADUtil
    {
        public const string AssetPackFolderName = "assetpack";

        private static readonly Regex InvalidCharsRegex = new Regex(@"[^a-zA-Z0-9_]", RegexOptions.Compiled);
        private static readonly Regex ValidNameRegex = new Regex(@"^[a-zA-Z][a-zA-Z0-9_]*$", RegexOptions.Compiled);

        public static string GenerateAssetPackName(string assetBundleName)
        {
            // Backslashes become slashes so the hashed path is the same whatever separator
            // GetDirectoryName returns; "ui.bundle" has no folder and falls back to its own name,
            // giving the leaf "ui".
            var parentPath = (Path.GetDirectoryName(assetBundleName) ?? string.Empty).Replace("\\", "/");
            if (string.IsNullOrEmpty(parentPath)) parentPath = assetBundleName;
            return GenerateAssetPackNameFromParentPath(parentPath);
        }

        public static string GenerateAssetPackNameFromParentPath(string parentPath)
        {
            var sanitized = SanitizeAssetPackName(Path.GetFileNameWithoutExtension(parentPath));
            // Hashing the full path keeps "a/ui" and "b/ui" apart even though both sanitize to
            // "ui".
            var hash = TAssetBundle.Util.XxHash32_x8(parentPath);
            return $"{sanitized}_{hash}";
        }

        /// <summary>
        /// Example: "3d-Models..v2" becomes "3d_Models__v2", drops the leading digit to give
        /// "d_Models__v2", then collapses underscores to "d_Models_v2"; null, empty or letter-free
        /// input yields "asset_pack". The output always satisfies IsValidAssetPackName.
        /// </summary>
        public static string SanitizeAssetPackName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "asset_pack";

            var result = InvalidCharsRegex.Replace(name, "_");

            var firstLetterIndex = 0;
            while (firstLetterIndex < result.Length && !char.IsLetter(result[firstLetterIndex]))
                firstLetterIndex++;
            if (firstLetterIndex >= result.Length) return "asset_pack";
            result = result.Substring(firstLetterIndex);

            var sb = new StringBuilder(result.Length);
            var lastWasUnderscore = false;
            foreach (var c in result)
            {
                if (c == '_')
                {
                    if (!lastWasUnderscore)
                    {
                        sb.Append(c);
                        lastWasUnderscore = true;
                    }
                }
                else
                {
                    sb.Append(c);
                    lastWasUnderscore = false;
                }
            }

            var trimmed = sb.ToString().TrimEnd('_');
            return string.IsNullOrEmpty(trimmed) ? "asset_pack" : trimmed;
        }

        public static bool IsValidAssetPackName(string name)
        {
            return !string.IsNullOrEmpty(name) && ValidNameRegex.IsMatch(name);
        }

        public static string GetBundleFileName(AssetBundleRuntimeInfo info)
        {
            var fileName = Path.GetFileName(info.AssetBundleName);
            return Util.GetAssetBundleName(fileName, info.HashString, true);
        }

        public static string GetBundleFilePath(string packPath, AssetBundleRuntimeInfo info)
        {
            // Util.NormalizePath is applied to the combined path; GetBundleAssetPath builds the
            // same relative part with a forward slash.
            return Util.NormalizePath(Path.Combine(packPath, AssetPackFolderName, GetBundleFileName(info)));
        }

        public static string GetBundleAssetPath(AssetBundleRuntimeInfo info)
        {
            return $"{AssetPackFolderName}/{GetBundleFileName(info)}";
        }
    }
}
