// Stand-in for the BestHTTP asset's request side (HTTPRequest, HTTPMethods, HTTPRequestStates, the finished delegate,
// HTTPFormUsage): Send hands on to HttpWebRequest on a background thread, to the stand-in servers named by
// StandInHosts; the state is set and the callback called on the host thread at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using BestHTTP.Forms;

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        UrlEncoded,
        Multipart,
    }
}

namespace BestHTTP
{
    /// <summary>
    /// Only Get and Post here; BestHTTP's HTTPMethods also has Head, Put, Delete, Patch and other
    /// verbs.
    /// </summary>
    public enum HTTPMethods
    {
        Get,
        Post,
    }

    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private const int TimeoutMilliseconds = 60000;
        private readonly OnRequestFinishedDelegate callback;
        private readonly Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string>> files = new List<Tuple<string, byte[], string>>();
        private readonly string boundary = "standin" + Guid.NewGuid().ToString("N").Substring(0, 24);

        static HTTPRequest()
        {
            ServicePointManager.DefaultConnectionLimit = 64;
            ServicePointManager.Expect100Continue = false;
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            this.callback = callback;
        }

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; set; } = HTTPMethods.Get;
        public HTTPFormUsage FormUsage { get; set; } = HTTPFormUsage.UrlEncoded;
        public byte[] RawData { get; set; }
        public bool UseAlternateSSL { get; set; }    // no effect: HttpWebRequest does the TLS
        public HTTPRequestStates State { get; private set; } = HTTPRequestStates.Initial;
        public Exception Exception { get; private set; }
        public int Retries => 0;    // the stand-in makes no retries
        public int MaxRetries => 0;

        // Adds one more value under the name; SetHeader replaces every value.
        public void AddHeader(string name, string value)
        {
            if (!headers.TryGetValue(name, out List<string> values))
            {
                headers[name] = values = new List<string>();
            }
            values.Add(value);
        }

        public void SetHeader(string name, string value) { headers[name] = new List<string> { value }; }

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }

        public void AddBinaryData(string fieldName, byte[] content, string fileName)
        {
            files.Add(Tuple.Create(fieldName, content ?? new byte[0], string.IsNullOrEmpty(fileName) ? fieldName : fileName));
        }

        private bool HasForm => RawData == null && MethodType != HTTPMethods.Get && (fields.Count > 0 || files.Count > 0);
        private bool Multipart => FormUsage == HTTPFormUsage.Multipart || files.Count > 0;

        // The body that Send writes: RawData when set (the fields are then not sent), else the form, else none.
        public byte[] GetEntityBody()
        {
            if (!HasForm)
            {
                return RawData;
            }
            if (!Multipart)
            {
                return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
            }
            MemoryStream m = new MemoryStream();
            Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); };
            foreach (KeyValuePair<string, string> f in fields)
            {
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            }
            foreach (Tuple<string, byte[], string> f in files)
            {
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                m.Write(f.Item2, 0, f.Item2.Length);
                write("\r\n");
            }
            write("--" + boundary + "--\r\n");
            return m.ToArray();
        }

        // The headers as sent: a form's own Content-Type (with its boundary) replaces one set by the caller.
        private Dictionary<string, string> SentHeaders()
        {
            Dictionary<string, string> sent = headers.ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
            if (HasForm)
            {
                sent["Content-Type"] = Multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
            }
            return sent;
        }

        public string DumpHeaders() { return string.Concat(SentHeaders().Select(h => h.Key + ": " + h.Value + "\r\n")); }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            byte[] body = GetEntityBody();
            Dictionary<string, string> sent = SentHeaders();
            StandIn.RunInBackground(() => Run(body, sent));
            return this;
        }

        // On the background thread. A timeout while connecting (opening the request body) is ConnectionTimedOut,
        // any later one TimedOut; every HTTP answer, 4xx and 5xx included, is Finished.
        private void Run(byte[] body, Dictionary<string, string> sent)
        {
            HTTPResponse response = null;
            HTTPRequestStates outcome = HTTPRequestStates.Finished;
            Exception error = null;
            bool connected = false;
            try
            {
                string mapped = StandInHosts.Map(Uri.AbsoluteUri, out string host);
                if (mapped == null || !mapped.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    throw new WebException("Cannot resolve destination host: " + Uri.Host, WebExceptionStatus.NameResolutionFailure);
                }
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(mapped);
                req.Method = MethodType.ToString().ToUpperInvariant();
                // This stub does not follow redirects: a 3xx answer is handed back as the
                // response, while BestHTTP follows redirects by default.
                req.AllowAutoRedirect = false;
                req.Proxy = null;
                req.Host = host;
                req.Timeout = req.ReadWriteTimeout = TimeoutMilliseconds;
                foreach (KeyValuePair<string, string> h in sent)
                {
                    switch (h.Key.ToLowerInvariant())
                    {
                        case "content-type": req.ContentType = h.Value; break;
                        case "accept": req.Accept = h.Value; break;
                        case "user-agent": req.UserAgent = h.Value; break;
                        case "referer": req.Referer = h.Value; break;
                        default:
                            if (!WebHeaderCollection.IsRestricted(h.Key))
                            {
                                req.Headers[h.Key] = h.Value;
                            }
                            break;
                    }
                }
                if (body != null)
                {
                    req.ContentLength = body.Length;
                    using (Stream s = req.GetRequestStream())
                    {
                        connected = true;
                        s.Write(body, 0, body.Length);
                    }
                }
                connected = true;
                HttpWebResponse resp;
                try
                {
                    resp = (HttpWebResponse)req.GetResponse();
                }
                catch (WebException e) when (e.Response is HttpWebResponse r)
                {
                    resp = r;
                }
                using (resp)
                using (Stream s = resp.GetResponseStream())
                {
                    MemoryStream data = new MemoryStream();
                    s.CopyTo(data);
                    response = new HTTPResponse((int)resp.StatusCode, resp.StatusDescription, data.ToArray());
                }
            }
            catch (WebException e) when (e.Status == WebExceptionStatus.Timeout)
            {
                outcome = connected ? HTTPRequestStates.TimedOut : HTTPRequestStates.ConnectionTimedOut;
                error = e;
            }
            catch (Exception e) when (!(e is ThreadAbortException))
            {
                outcome = HTTPRequestStates.Error;
                error = e;
            }
            StandIn.Post(() =>
            {
                State = outcome;
                Exception = error;
                callback?.Invoke(this, response);
            });
        }
    }
}
