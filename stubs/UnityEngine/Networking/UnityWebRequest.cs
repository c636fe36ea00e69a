// Stand-in for the Unity engine's UnityWebRequest family (UnityWebRequest, download and upload handlers, WWWForm):
// requests go through HttpWebRequest on a background thread, to the stand-in servers named by StandInHosts; the
// outcome is seen at a frame boundary.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Emulates UnityWebRequest on top of HttpWebRequest. SendWebRequest hands Run to a background
    /// thread. Run sends each URL through StandInHosts, follows redirects itself up to
    /// redirectLimit, writes the upload body and streams the response into the download handler.
    /// Finish keeps only the first outcome, so an Abort and the background thread cannot both
    /// report one. It posts that outcome through StandIn.Post, so isDone, result, error and
    /// responseCode change only on the host thread. WWWForm builds the url-encoded or multipart
    /// bodies that the Post helpers upload.
    /// </summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4,
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> responseHeaders;
        private readonly object gate = new object();
        private UnityWebRequestAsyncOperation operation;
        private HttpWebRequest current;
        private long downloaded, uploaded, contentLength = -1;
        private volatile bool aborted, finishing;

        static UnityWebRequest()
        {
            ServicePointManager.DefaultConnectionLimit = 64;
            ServicePointManager.Expect100Continue = false;
        }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(Uri uri) { url = uri.AbsoluteUri; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.AbsoluteUri; } }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public int redirectLimit { get; set; } = 32;
        /// <summary>
        /// This stub stores the value but never applies it, and the static constructor turns
        /// Expect: 100-continue off for every request, whereas Unity sends that header while this
        /// is true, which is its default.
        /// </summary>
        public bool useHttpContinue { get; set; } = true;
        public bool chunkedTransfer { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isModifiable => operation == null;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public ulong downloadedBytes => (ulong)Interlocked.Read(ref downloaded);
        public ulong uploadedBytes => (ulong)Interlocked.Read(ref uploaded);

        public float downloadProgress
        {
            get
            {
                long total = Interlocked.Read(ref contentLength);
                return operation == null ? -1f : isDone ? 1f : total > 0 ? (float)Interlocked.Read(ref downloaded) / total : 0f;
            }
        }

        public float uploadProgress
        {
            get
            {
                int total = uploadHandler?.data?.Length ?? 0;
                return operation == null ? -1f : isDone ? 1f : total > 0 ? (float)Interlocked.Read(ref uploaded) / total : 0f;
            }
        }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }
        public string GetRequestHeader(string name) { return requestHeaders.TryGetValue(name, out string v) ? v : null; }
        public string GetResponseHeader(string name) { return responseHeaders != null && responseHeaders.TryGetValue(name, out string v) ? v : null; }
        public Dictionary<string, string> GetResponseHeaders() { return responseHeaders; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }

        // The engine's form of Post(uri, string): the text is URL-escaped and sent as a form.
        public static UnityWebRequest Post(string uri, string postData)
        {
            return Post(uri, WebUtility.UrlEncode(postData ?? string.Empty), "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            UploadHandler up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? string.Empty)) { contentType = contentType };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            r.uploadHandler.contentType = formData.headers["Content-Type"];
            return r;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> f in formFields)
            {
                form.AddField(f.Key, f.Value);
            }
            return Post(uri, form);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData)); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? string.Empty)); }
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
            }
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            StandIn.RunInBackground(Run);
            return operation;
        }

        public void Abort()
        {
            if (operation == null || isDone)
            {
                return;
            }
            aborted = true;
            lock (gate)
            {
                current?.Abort();
            }
            Finish(Result.ConnectionError, "Request aborted", 0);
        }

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose)
            {
                downloadHandler?.Dispose();
            }
            if (disposeUploadHandlerOnDispose)
            {
                uploadHandler?.Dispose();
            }
        }

        // On the background thread: the request, its redirects through the hosts setting, and the body.
        private void Run()
        {
            try
            {
                string target = url;
                for (int redirects = 0; ; redirects++)
                {
                    if (Uri.TryCreate(target, UriKind.Absolute, out Uri u) && u.IsFile)
                    {
                        ReadFile(u.LocalPath);
                        return;
                    }
                    // An outside host that the hosts setting does not list ends here with
                    // ConnectionError, where Unity would contact the real host.
                    string mapped = StandInHosts.Map(target, out string host);
                    if (mapped == null)
                    {
                        Finish(Result.ConnectionError, "Cannot resolve destination host", 0);
                        return;
                    }
                    HttpWebRequest req = Prepare(mapped, host);
                    byte[] body = uploadHandler?.data;
                    if (body != null)
                    {
                        req.ContentType = req.ContentType ?? uploadHandler.contentType ?? "application/octet-stream";
                        req.ContentLength = body.Length;
                        using (Stream s = req.GetRequestStream())
                        {
                            s.Write(body, 0, body.Length);
                        }
                        Interlocked.Exchange(ref uploaded, body.Length);
                    }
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
                    {
                        int code = (int)resp.StatusCode;
                        string location = resp.Headers["Location"];
                        if (code >= 300 && code < 400 && location != null && redirects < redirectLimit)
                        {
                            target = new Uri(new Uri(target), location).AbsoluteUri;
                            continue;
                        }
                        responseHeaders = resp.Headers.AllKeys.ToDictionary(k => k, k => resp.Headers[k], StringComparer.OrdinalIgnoreCase);
                        using (Stream s = resp.GetResponseStream())
                        {
                            Receive(s, resp.ContentLength);
                        }
                        Finish(code >= 400 ? Result.ProtocolError : Result.Success, code >= 400 ? "HTTP/1.1 " + code + " " + resp.StatusDescription : null, code);
                    }
                    return;
                }
            }
            catch (WebException e)
            {
                Finish(Result.ConnectionError, e.Status == WebExceptionStatus.NameResolutionFailure ? "Cannot resolve destination host"
                    : e.Status == WebExceptionStatus.Timeout ? "Request timeout"
                    : aborted ? "Request aborted" : "Cannot connect to destination host", 0);
            }
            catch (Exception e) when (!(e is ThreadAbortException))
            {
                Finish(aborted ? Result.ConnectionError : Result.DataProcessingError, aborted ? "Request aborted" : e.Message, responseCode);
            }
        }

        private HttpWebRequest Prepare(string mapped, string host)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(mapped);
            req.Method = method;
            req.AllowAutoRedirect = false;
            req.Proxy = null;
            req.Host = host;
            // A timeout of 0 leaves HttpWebRequest's own limits in place (100 s for the response,
            // 300 s for each read or write), so a request can time out here where Unity, for which
            // 0 means no timeout, would keep waiting.
            if (timeout > 0)
            {
                req.Timeout = req.ReadWriteTimeout = timeout * 1000;
            }
            foreach (KeyValuePair<string, string> h in requestHeaders)
            {
                switch (h.Key.ToLowerInvariant())
                {
                    case "content-type": req.ContentType = h.Value; break;
                    case "user-agent": req.UserAgent = h.Value; break;
                    case "accept": req.Accept = h.Value; break;
                    case "referer": req.Referer = h.Value; break;
                    case "connection": req.KeepAlive = !h.Value.Equals("close", StringComparison.OrdinalIgnoreCase); break;
                    case "content-length": case "host": case "expect": case "transfer-encoding": break;
                    case "if-modified-since": req.IfModifiedSince = DateTime.Parse(h.Value); break;
                    default: req.Headers[h.Key] = h.Value; break;
                }
            }
            lock (gate)
            {
                if (aborted)
                {
                    throw new WebException("aborted", WebExceptionStatus.RequestCanceled);
                }
                current = req;
            }
            return req;
        }

        private void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                Finish(Result.ConnectionError, "Cannot connect to destination host", 0);
                return;
            }
            using (FileStream s = File.OpenRead(path))
            {
                Receive(s, s.Length);
            }
            Finish(Result.Success, null, 200);
        }

        private void Receive(Stream s, long length)
        {
            Interlocked.Exchange(ref contentLength, length);
            downloadHandler?.OnContentLength(length);
            byte[] buffer = new byte[81920];
            int n;
            while (!aborted && (n = s.Read(buffer, 0, buffer.Length)) > 0)
            {
                downloadHandler?.OnData(buffer, n);
                long total = Interlocked.Add(ref downloaded, n);
                operation.SetProgress(length > 0 ? Math.Min(1f, (float)total / length) : 0f);
            }
            downloadHandler?.OnComplete();
        }

        // The first outcome wins; it is seen on the host thread at the next frame boundary.
        private void Finish(Result outcome, string message, long code)
        {
            lock (gate)
            {
                if (finishing)
                {
                    return;
                }
                finishing = true;
            }
            if (outcome == Result.ConnectionError && aborted)
            {
                downloadHandler?.OnAbort();
            }
            StandIn.Post(() =>
            {
                result = outcome;
                error = message;
                responseCode = code;
                isDone = true;
                operation.Finish();
            });
        }
    }

    public class DownloadHandler : IDisposable
    {
        public bool isDone { get; private set; }
        public byte[] data => GetData();
        public string text => GetText();
        public string error { get; internal set; }

        protected virtual byte[] GetData() { return null; }

        protected virtual string GetText()
        {
            byte[] bytes = GetData();
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        protected virtual bool ReceiveData(byte[] data, int dataLength) { return true; }
        protected virtual void ReceiveContentLengthHeader(ulong contentLength) { }
        protected virtual void CompleteContent() { }
        internal virtual void OnAbort() { }
        public virtual void Dispose() { }

        internal void OnContentLength(long length)
        {
            if (length >= 0)
            {
                ReceiveContentLengthHeader((ulong)length);
            }
        }

        internal void OnData(byte[] buffer, int length)
        {
            byte[] chunk = new byte[length];
            Buffer.BlockCopy(buffer, 0, chunk, 0, length);
            // The bool that ReceiveData returns is ignored, so a handler that returns false does
            // not stop the download as it does in Unity.
            ReceiveData(chunk, length);
        }

        internal void OnComplete()
        {
            CompleteContent();
            isDone = true;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        private readonly MemoryStream body = new MemoryStream();

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            lock (body)
            {
                body.Write(data, 0, dataLength);
            }
            return true;
        }

        protected override byte[] GetData()
        {
            lock (body)
            {
                return body.ToArray();
            }
        }

        public static string GetContent(UnityWebRequest www) { return www.downloadHandler?.text; }
    }

    // Writes the body to the file as it arrives.
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        private readonly bool append;
        private FileStream file;

        public DownloadHandlerFile(string path) : this(path, false) { }

        public DownloadHandlerFile(string path, bool append)
        {
            this.path = path;
            this.append = append;
        }

        public bool removeFileOnAbort { get; set; }

        private FileStream File
        {
            get
            {
                if (file == null)
                {
                    string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                    Directory.CreateDirectory(dir);
                    file = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
                }
                return file;
            }
        }

        protected override void ReceiveContentLengthHeader(ulong contentLength) { _ = File; }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            File.Write(data, 0, dataLength);
            return true;
        }

        protected override void CompleteContent()
        {
            _ = File;
            Close();
        }

        protected override string GetText() { throw new NotSupportedException("Raw data access is not supported"); }

        internal override void OnAbort()
        {
            Close();
            if (removeFileOnAbort && System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }

        public override void Dispose() { Close(); }

        private void Close() { file?.Dispose(); }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public float progress { get; internal set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}

namespace UnityEngine
{
    // Fields only: url-encoded; with binary data: multipart/form-data.
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
        private readonly string boundary = "standin" + Guid.NewGuid().ToString("N").Substring(0, 24);

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        /// <summary>
        /// The encoding argument is ignored and the value is sent as UTF-8, unlike Unity, which
        /// encodes the value with the given encoding.
        /// </summary>
        public void AddField(string fieldName, string value, System.Text.Encoding e) { AddField(fieldName, value); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"" },
        };

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                {
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
                }
                MemoryStream m = new MemoryStream();
                Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); };
                foreach (KeyValuePair<string, string> f in fields)
                {
                    write("--" + boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                }
                foreach (Tuple<string, byte[], string, string> f in files)
                {
                    write("--" + boundary + "\r\nContent-Type: " + f.Item4 + "\r\nContent-disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\n\r\n");
                    m.Write(f.Item2, 0, f.Item2.Length);
                    write("\r\n");
                }
                write("--" + boundary + "--\r\n");
                return m.ToArray();
            }
        }
    }
}
