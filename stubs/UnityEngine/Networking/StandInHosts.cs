// The hosts setting of the HTTP stand-ins (no such class in the engine): maps the host names and addresses that
// the program names to the stand-in servers on 127.0.0.1, and refuses every other outside address.
// Source: STANDIN_HOSTS ("name=http://127.0.0.1:PORT;name2=...") or else standin-hosts.txt beside the entry exe.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine.Networking
{
    public static class StandInHosts
    {
        private static readonly object gate = new object();
        private static Dictionary<string, Uri> map;

        private static Dictionary<string, Uri> Entries
        {
            get
            {
                if (map == null)
                {
                    map = new Dictionary<string, Uri>(StringComparer.OrdinalIgnoreCase);
                    string env = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
                    string file = Path.Combine(StandIn.ExeDir, "standin-hosts.txt");
                    IEnumerable<string> lines = env != null ? env.Split(';') : File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                    foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                        {
                            map[line.Substring(0, eq).Trim()] = new Uri(line.Substring(eq + 1).Trim());
                        }
                    }
                }
                return map;
            }
        }

        // Maps a host name, or "host:port" for that port only, to a base URL such as http://127.0.0.1:8080.
        public static void Set(string name, string baseUrl)
        {
            lock (gate)
            {
                Entries[name] = new Uri(baseUrl);
            }
        }

        // Forgets every entry (the environment variable and file are not read again).
        public static void Clear()
        {
            lock (gate)
            {
                map = new Dictionary<string, Uri>(StringComparer.OrdinalIgnoreCase);
            }
        }

        // The URL to request instead: a mapped host's scheme, host and port are those of its base URL; loopback and
        // file URLs stay; any other outside address gives null. originalHost is the URL's authority, for the Host header.
        public static string Map(string url, out string originalHost)
        {
            originalHost = null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                return null;
            }
            if (uri.IsFile)
            {
                return url;
            }
            originalHost = uri.Authority;
            Uri target;
            lock (gate)
            {
                if (!Entries.TryGetValue(uri.Authority, out target) && !Entries.TryGetValue(uri.Host, out target))
                {
                    target = null;
                }
            }
            if (target == null)
            {
                return IsLoopback(uri.Host) ? url : null;
            }
            UriBuilder b = new UriBuilder(uri) { Scheme = target.Scheme, Host = target.Host, Port = target.Port };
            if (target.AbsolutePath != "/")
            {
                b.Path = target.AbsolutePath.TrimEnd('/') + uri.AbsolutePath;
            }
            return b.Uri.AbsoluteUri;
        }

        public static bool IsLoopback(string host)
        {
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || IPAddress.TryParse(host.Trim('[', ']'), out IPAddress ip) && IPAddress.IsLoopback(ip);
        }
    }
}
