// Stand-in for the outside servers' hosts: one HTTP/1.1 server on 127.0.0.1 that routes each request by its Host header to a service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandInServers
{
    /// <summary>One request as the server read it (Host without port, Path decoded, Query parsed).</summary>
    public sealed class Request
    {
        public string Method, Host, Path, RawQuery = "";
        public Dictionary<string, string> Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        public string BodyText => Encoding.UTF8.GetString(Body);
    }

    public sealed class Response
    {
        public int Status = 200;
        public string ContentType = "application/octet-stream";
        public byte[] Body = new byte[0];
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        public static Response Bytes(byte[] body, string type = "application/octet-stream") => new Response { Body = body, ContentType = type };
        public static Response Text(int status, string text, string type = "text/plain; charset=utf-8") =>
            new Response { Status = status, Body = Encoding.UTF8.GetBytes(text), ContentType = type };
        public static Response Json(string json, int status = 200) => Text(status, json, "application/json; charset=utf-8");
    }

    /// <summary>A service answers for its host names ("*" for any); Serve returns null for a path it does not know (404).</summary>
    public interface IStandInService
    {
        IEnumerable<string> Hosts { get; }
        Response Serve(StandInServer server, Request request);
    }

    public class StandInServer
    {
        public int Port { get; private set; }
        public string DataDir { get; private set; }
        public List<IStandInService> Services { get; } = new List<IStandInService>();
        public AssetCdn AssetCdn { get; }
        public ShotService ShotService { get; } = new ShotService();
        public Action<string> Log = Console.WriteLine;
        TcpListener listener;

        public StandInServer() { AssetCdn = new AssetCdn(this); Services.Add(AssetCdn); Services.Add(ShotService); Services.Add(new KioskApi()); Services.Insert(0, new ShopService()); Services.Insert(0, new FirmwareService()); }

        public T Service<T>() where T : IStandInService => Services.OfType<T>().FirstOrDefault();

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port; see Port) and serves the files of dataDir.</summary>
        public void Start(int port, string dataDir)
        {
            if (listener != null) throw new InvalidOperationException("already started on port " + Port);
            DataDir = System.IO.Path.GetFullPath(dataDir);
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            listener = l;
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            new Thread(() => Accept(l)) { IsBackground = true, Name = "StandInServer " + Port }.Start();
        }

        public void Stop()
        {
            var l = listener;
            listener = null;
            l?.Stop();
        }

        /// <summary>The folder named Data in dir or the nearest folder above it, or null.</summary>
        public static string FindDataDir(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (Directory.Exists(System.IO.Path.Combine(d.FullName, "Data"))) return System.IO.Path.Combine(d.FullName, "Data");
            return null;
        }

        /// <summary>Routes one request (also callable without a socket).</summary>
        public Response Dispatch(Request r)
        {
            var services = Services.Where(s => s.Hosts.Any(h => h == "*" || string.Equals(h, r.Host, StringComparison.OrdinalIgnoreCase))).ToList();
            if (services.Count == 0) return Response.Text(404, "no stand-in server for host " + r.Host);
            try
            {
                foreach (var s in services)
                    if (s.Serve(this, r) is Response resp) return resp;
            }
            catch (Exception e) { return Response.Text(500, e.GetType().Name + ": " + e.Message); }
            return Response.Text(404, "not found: " + r.Path);
        }

        void Accept(TcpListener l)
        {
            try
            {
                while (true)
                {
                    var client = l.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Handle(client));
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        void Handle(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 30000;
                    var stream = client.GetStream();
                    var r = Read(stream);
                    if (r == null) return;
                    var resp = Dispatch(r);
                    Log?.Invoke($"[servers] {r.Method} {r.Host}{r.Path} -> {resp.Status} ({resp.Body.Length} bytes)");
                    Write(stream, resp, r.Method == "HEAD");
                }
                catch (IOException) { }
                catch (SocketException) { }
            }
        }

        static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            for (int b; (b = s.ReadByte()) != '\n'; )
            {
                if (b < 0) return sb.Length == 0 ? null : sb.ToString();
                if (b != '\r') sb.Append((char)b);
            }
            return sb.ToString();
        }

        static byte[] ReadExactly(Stream s, int n)
        {
            var buf = new byte[n];
            for (int got = 0, k; got < n; got += k)
                if ((k = s.Read(buf, got, n - got)) <= 0) throw new IOException("body cut short");
            return buf;
        }

        static Request Read(Stream s)
        {
            var first = ReadLine(s)?.Split(' ');
            if (first == null || first.Length < 2) return null;
            var r = new Request { Method = first[0].ToUpperInvariant() };
            for (string line; !string.IsNullOrEmpty(line = ReadLine(s)); )
            {
                int c = line.IndexOf(':');
                if (c > 0) r.Headers[line.Substring(0, c).Trim()] = line.Substring(c + 1).Trim();
            }
            string target = first[1];
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                var u = new Uri(target);
                r.Headers["Host"] = u.Host;
                target = u.PathAndQuery;
            }
            r.Headers.TryGetValue("Host", out var host);
            r.Host = (host ?? "").Split(':')[0].ToLowerInvariant();
            int q = target.IndexOf('?');
            r.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            if (q >= 0)
            {
                r.RawQuery = target.Substring(q + 1);
                foreach (var kv in r.RawQuery.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int e = kv.IndexOf('=');
                    r.Query[Uri.UnescapeDataString(e < 0 ? kv : kv.Substring(0, e))] = e < 0 ? "" : Uri.UnescapeDataString(kv.Substring(e + 1).Replace('+', ' '));
                }
            }
            if (r.Headers.TryGetValue("Expect", out var expect) && expect.StartsWith("100", StringComparison.Ordinal))
            {
                var cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                s.Write(cont, 0, cont.Length);
            }
            if (r.Headers.TryGetValue("Transfer-Encoding", out var te) && te.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                var body = new MemoryStream();
                for (int n; (n = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16)) > 0; ReadLine(s))
                    body.Write(ReadExactly(s, n), 0, n);
                while (!string.IsNullOrEmpty(ReadLine(s))) { }
                r.Body = body.ToArray();
            }
            else if (r.Headers.TryGetValue("Content-Length", out var len) && int.TryParse(len, out var n) && n > 0)
                r.Body = ReadExactly(s, n);
            return r;
        }

        static void Write(Stream s, Response resp, bool head)
        {
            var sb = new StringBuilder();
            sb.Append("HTTP/1.1 ").Append(resp.Status).Append(' ').Append(Reason(resp.Status)).Append("\r\n");
            sb.Append("Content-Type: ").Append(resp.ContentType).Append("\r\n");
            sb.Append("Content-Length: ").Append(resp.Body.Length).Append("\r\n");
            foreach (var h in resp.Headers) sb.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n");
            sb.Append("Connection: close\r\n\r\n");
            var bytes = Encoding.UTF8.GetBytes(sb.ToString());
            s.Write(bytes, 0, bytes.Length);
            if (!head) s.Write(resp.Body, 0, resp.Body.Length);
            s.Flush();
        }

        static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 401: return "Unauthorized";
                case 402: return "Payment Required";
                case 403: return "Forbidden";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                case 500: return "Internal Server Error";
                default: return "Status";
            }
        }
    }
}
