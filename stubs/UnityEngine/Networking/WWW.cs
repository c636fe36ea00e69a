// Stand-in for the Unity engine's legacy WWW download and its texture download helpers; they hand on to the UnityWebRequest stand-in.
using System;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;
        private readonly byte[] fileBytes;
        private readonly string fileError;
        private readonly bool isFile;

        // A file:/// address is read from the disk; any other address is requested over HTTP.
        public WWW(string url)
        {
            if (url.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
            {
                isFile = true;
                string path = url.Substring("file:///".Length);
                if (File.Exists(path)) fileBytes = File.ReadAllBytes(path);
                else fileError = "Cannot find file " + path;
                return;
            }
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public WWW(string url, WWWForm form)
        {
            request = UnityWebRequest.Post(url, form);
            request.SendWebRequest();
        }

        public override bool keepWaiting => !isFile && !request.isDone;
        public bool isDone => isFile || request.isDone;
        public string error => isFile ? fileError : request.error;
        public byte[] bytes => isFile ? fileBytes : request.downloadHandler?.data;
        /// <summary>
        /// With no bytes, text is null here, where the engine's WWW gives an empty string instead.
        /// </summary>
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);

        public void Dispose() { request?.Dispose(); }
    }
}

namespace UnityEngine.Networking
{
    // The texture keeps the downloaded bytes' size unknown: image bytes are not decoded here.
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private readonly MemoryStream body = new MemoryStream();
        private Texture2D tex;

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            lock (body) body.Write(data, 0, dataLength);
            return true;
        }

        protected override byte[] GetData()
        {
            lock (body) return body.ToArray();
        }

        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(GetData());
                }
                return tex;
            }
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
        }
    }
}
