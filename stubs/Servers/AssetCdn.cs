// Stand-in for the asset CDN (assets.example): app version check, installer download, asset-bundle catalog and bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace StandInServers
{
    public sealed class AssetCdn : IStandInService
    {
        public const string HostName = "assets.example";
        const string BundlePrefix = "/Download/Assetbundle/", InstallerPrefix = "/Download/Installer/";
        readonly StandInServer server;
        string version;

        public AssetCdn(StandInServer owner) { server = owner; }

        /// <summary>The app version the CDN announces: the set value, else Data/Servers/cdn_version.txt (read on each request).</summary>
        public string Version
        {
            get
            {
                if (version != null) return version;
                var file = server.DataDir == null ? null : Path.Combine(server.DataDir, "Servers", "cdn_version.txt");
                return file != null && File.Exists(file) ? File.ReadAllText(file).Trim() : "0.0.0";
            }
            set => version = value;
        }

        public IEnumerable<string> Hosts => new[] { HostName };

        public static string InstallerName(string version) => "Setup_" + version + ".exe";

        public Response Serve(StandInServer s, Request r)
        {
            if (r.Method != "GET" && r.Method != "HEAD") return Response.Text(405, "the CDN answers GET only");
            if (r.Path == "/Check/version.json")
            {
                var v = Version;
                return Response.Json("{\"version\":" + Json.Quote(v) + ",\"url\":" + Json.Quote("https://" + r.Host + InstallerPrefix + InstallerName(v)) + "}");
            }
            if (r.Path.StartsWith(InstallerPrefix, StringComparison.Ordinal) && r.Path.Length > InstallerPrefix.Length && r.Path.IndexOf('/', InstallerPrefix.Length) < 0)
                return Response.Bytes(Installer(r.Path.Substring(InstallerPrefix.Length), Version));
            if (r.Path.StartsWith(BundlePrefix, StringComparison.OrdinalIgnoreCase))
                return AssetBundleSource.Serve(Path.Combine(s.DataDir, "AssetBundle"), r.Path.Substring(BundlePrefix.Length));
            return null;
        }

        /// <summary>A placeholder installer (not a program): a header line and 4 KB derived from the file name and version.</summary>
        public static byte[] Installer(string file, string version)
        {
            var bytes = new List<byte>(Encoding.UTF8.GetBytes("STAND-IN INSTALLER " + file + " version " + version + "\r\n"));
            using (var sha = SHA256.Create())
                for (int i = 0; i < 128; i++)
                    bytes.AddRange(sha.ComputeHash(Encoding.UTF8.GetBytes(version + ":" + file + ":" + i)));
            return bytes.ToArray();
        }
    }

    public static class Json
    {
        public static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s ?? "")
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            return sb.Append('"').ToString();
        }
    }
}
