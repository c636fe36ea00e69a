// Stand-in for the asset-bundle build output on the CDN: builds the catalog and each bundle file from the folders of Data/AssetBundle.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace StandInServers
{
    /// <summary>
    /// Data/AssetBundle/&lt;bundle&gt;/&lt;asset path&gt; holds the files of one bundle. A bundle file "&lt;bundle&gt;.bundle" is a zip of
    /// those files, entry name = asset path (e.g. Assets/_AssetBundle/Prefabs/X.prefab), fixed time stamps so its bytes repeat.
    /// catalog.json: {"hash":H,"bundles":[{"name","file","size","hash","assets":[...]}]}, hash = SHA-1 hex of the bundle file,
    /// H = SHA-1 hex of the bundle hashes. A plain file of that name in the root is served as it is instead.
    /// </summary>
    public static class AssetBundleSource
    {
        public const string CatalogName = "catalog.json", BundleExtension = ".bundle";

        public static Response Serve(string root, string relative)
        {
            var parts = relative.Split('/', '\\');
            if (parts.Any(p => p == ".." || p == "." || p.Length == 0)) return Response.Text(400, "bad path: " + relative);
            var full = Path.GetFullPath(Path.Combine(root, string.Join("/", parts)));
            if (!full.StartsWith(Path.GetFullPath(root).TrimEnd('/') + "/", StringComparison.Ordinal)) return Response.Text(400, "bad path: " + relative);
            if (File.Exists(full)) return Response.Bytes(File.ReadAllBytes(full));
            if (parts.Length == 1 && relative == CatalogName && Directory.Exists(root)) return Response.Json(Catalog(root));
            if (parts.Length == 1 && relative.EndsWith(BundleExtension, StringComparison.Ordinal))
            {
                var bundle = Build(root, relative.Substring(0, relative.Length - BundleExtension.Length));
                if (bundle != null) return Response.Bytes(bundle);
            }
            return Response.Text(404, "no asset-bundle file " + relative);
        }

        static string[] Assets(string dir) =>
            Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(dir.Length).TrimStart('/', '\\').Replace('\\', '/'))
                .OrderBy(p => p, StringComparer.Ordinal).ToArray();

        /// <summary>The zip of the bundle folder's files, or null when there is no such folder.</summary>
        public static byte[] Build(string root, string name)
        {
            var dir = Path.Combine(root, name);
            if (name.Length == 0 || name.IndexOfAny(new[] { '/', '\\' }) >= 0 || !Directory.Exists(dir)) return null;
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var asset in Assets(dir))
                {
                    var entry = zip.CreateEntry(asset, CompressionLevel.Optimal);
                    entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                    using (var es = entry.Open()) { var b = File.ReadAllBytes(Path.Combine(dir, asset)); es.Write(b, 0, b.Length); }
                }
            return ms.ToArray();
        }

        public static string Hash(byte[] data)
        {
            using (var sha = SHA1.Create())
                return string.Concat(sha.ComputeHash(data).Select(b => b.ToString("x2")));
        }

        public static string Catalog(string root)
        {
            var entries = Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).Select(name =>
            {
                var bytes = Build(root, name);
                return new { name, bytes.Length, hash = Hash(bytes), assets = Assets(Path.Combine(root, name)) };
            }).ToList();
            var all = Hash(Encoding.UTF8.GetBytes(string.Join(",", entries.Select(e => e.hash))));
            return "{\"hash\":" + Json.Quote(all) + ",\"bundles\":[" + string.Join(",", entries.Select(e =>
                "{\"name\":" + Json.Quote(e.name) + ",\"file\":" + Json.Quote(e.name + BundleExtension) + ",\"size\":" + e.Length +
                ",\"hash\":" + Json.Quote(e.hash) + ",\"assets\":[" + string.Join(",", e.assets.Select(Json.Quote)) + "]}")) + "]}";
        }
    }
}
