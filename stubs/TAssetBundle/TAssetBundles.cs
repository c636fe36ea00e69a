// Stand-in for the TAssetBundle asset's runtime: the manager's start (the project's plug-ins loaded), catalog check and update, bundle download into the engine's cache
// through UnityWebRequest, and asset and scene loading from downloaded bundles (bundle = zip of the asset files,
// catalog.json = {"hash","bundles":[{"name","file","size","hash"(SHA-1 of the file),"assets":[paths]}]}).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace TAssetBundle
{
    public static class TAssetBundles
    {
        private const string CatalogFile = "catalog.json";
        private static string remoteUrl;
        private static Action<UnityWebRequest, WebRequestCommand> beforeSend, onResult;
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        [Serializable]
        private class Catalog
        {
            public string hash;
            public List<Bundle> bundles = new List<Bundle>();
        }

        [Serializable]
        private class Bundle
        {
            public string name, file, hash;
            public long size;
            public List<string> assets = new List<string>();
        }

        /// <summary>
        /// The first scene's setup starts the library's manager: it loads the plug-ins the project holds and the providers
        /// of their available modules.
        /// </summary>
        public static void SetRemoteUrl(string url)
        {
            remoteUrl = url?.TrimEnd('/');
            List<PluginBase> plugins = PluginHost.ProjectPlugins();
            Logger.Log("plug-ins: " + string.Join(", ", plugins.Select(p => p.GetType().Name)) + "; asset bundle providers from them: "
                + PluginHost.CreateProviders(new Manager(), plugins).Count);
        }

        private class Manager : IAssetBundleManager
        {
            public bool EnableDebuggingLog => false;
        }

        public static void SetWebRequestBeforeSendCallback(Action<UnityWebRequest, WebRequestCommand> callback) { beforeSend = callback; }
        public static void SetWebRequestResultCallback(Action<UnityWebRequest, WebRequestCommand> callback) { onResult = callback; }

        /// <summary>True when the remote catalog differs from the cached one (false when it cannot be had).</summary>
        public static TAsyncOperation<bool> CheckCatalogUpdateAsync()
        {
            var op = new TAsyncOperation<bool>();
            FetchCatalog(WebRequestCommand.CheckCatalog, (remote, text) => op.Finish(remote != null && remote.hash != LocalCatalog()?.hash));
            return op;
        }

        /// <summary>Downloads the remote catalog and stores it in the cache; false when it cannot be had.</summary>
        public static TAsyncOperation<bool> UpdateCatalogAsync()
        {
            var op = new TAsyncOperation<bool>();
            FetchCatalog(WebRequestCommand.UpdateCatalog, (remote, text) =>
            {
                if (remote != null) File.WriteAllText(CachePath(CatalogFile), text);
                op.Finish(remote != null);
            });
            return op;
        }

        /// <summary>Bytes of the catalog's bundles that are not in the cache yet.</summary>
        public static TAsyncOperation<long> GetDownloadSizeAsync()
        {
            var op = new TAsyncOperation<long>();
            WithCatalog(catalog => op.Finish(catalog == null ? 0 : Missing(catalog).Sum(b => b.size)));
            return op;
        }

        /// <summary>Downloads the bundles that are not in the cache; OnProgress after each bundle.</summary>
        public static TAsyncOperation<AssetBundleDownloadInfo> DownloadAsync()
        {
            var op = new TAsyncOperation<AssetBundleDownloadInfo>();
            WithCatalog(catalog =>
            {
                var info = new AssetBundleDownloadInfo { failed = catalog == null };
                List<Bundle> todo = catalog == null ? new List<Bundle>() : Missing(catalog);
                info.TotalDownloadSize = todo.Sum(b => b.size);
                DownloadNext(todo, 0, info, op);
            });
            return op;
        }

        private static void DownloadNext(List<Bundle> todo, int i, AssetBundleDownloadInfo info, TAsyncOperation<AssetBundleDownloadInfo> op)
        {
            if (i == todo.Count)
            {
                op.Finish(info);
                return;
            }
            Bundle b = todo[i];
            Fetch(b.file, WebRequestCommand.DownloadAssetBundle, data =>
            {
                if (data != null && Hash(data) == b.hash)
                {
                    File.WriteAllBytes(CachePath(b.file), data);
                    info.DownloadedSize += data.Length;
                    op.Progress(info);
                }
                else
                {
                    info.failed = true;
                    if (data != null) Logger.Error("bundle " + b.name + " does not match the catalog's hash");
                }
                DownloadNext(todo, i + 1, info, op);
            });
        }

        public static TAsyncOperation<AssetHandle<T>> LoadAssetAsync<T>(AssetRef assetRef) where T : Object
        {
            return LoadAssetAsync<T>(assetRef?.Path);
        }

        /// <summary>Loads an asset of a downloaded bundle on the next frame; the handle is invalid when that fails.</summary>
        public static TAsyncOperation<AssetHandle<T>> LoadAssetAsync<T>(string path) where T : Object
        {
            var op = new TAsyncOperation<AssetHandle<T>>();
            StandIn.Post(() => op.Finish(new AssetHandle<T>(path, Load(path, typeof(T)))));
            return op;
        }

        public static TAsyncOperation LoadSceneAsync(SceneAssetRef sceneRef, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new TAsyncOperation();
            StandIn.Post(() =>
            {
                if (DownloadedBundleOf(sceneRef?.Path) == null) op.Finish();
                else SceneManager.LoadSceneAsync(sceneRef.FileName, mode).completed += _ => op.Finish();
            });
            return op;
        }

        /// <summary>Whether the cached catalog lists the asset.</summary>
        public static bool ExistAsset(string path) { return LocalCatalog()?.bundles.Any(b => Lists(b, path)) ?? false; }

        public static void UnloadAll() { loaded.Clear(); }

        internal static void Unload(Type type, string path) { loaded.Remove(type.FullName + "|" + path); }

        private static Object Load(string path, Type type)
        {
            string key = type.FullName + "|" + path;
            if (loaded.TryGetValue(key, out Object done) && done) return done;
            Bundle b = DownloadedBundleOf(path);
            if (b == null) return null;
            string name = Path.GetFileNameWithoutExtension(path);
            Object asset = null;
            if (type == typeof(TextAsset) || type == typeof(Object))
                asset = new TextAsset(Entry(b, path)) { name = name };
            else if (StandIn.TryGetAsset(StandIn.Prefabs, path, out Object registered))
                asset = type.IsInstanceOfType(registered) ? registered : registered is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            else if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Engine.New(type);
                asset.name = name;
            }
            if (asset == null) Logger.Error("no " + type.Name + " for " + path + " (the host registered none)");
            return loaded[key] = asset;
        }

        private static byte[] Entry(Bundle b, string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(CachePath(b.file)))
            using (Stream s = zip.Entries.First(e => string.Equals(e.FullName, Normal(path), StringComparison.OrdinalIgnoreCase)).Open())
            using (var m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }

        // The bundle listing the asset, when it is in the cache; else null with an error logged.
        private static Bundle DownloadedBundleOf(string path)
        {
            Bundle b = LocalCatalog()?.bundles.FirstOrDefault(x => Lists(x, path));
            if (b == null) Logger.Error("asset not in the catalog: " + (path ?? "(no path)"));
            else if (!IsCached(b)) Logger.Error("bundle " + b.name + " of " + path + " is not downloaded");
            else return b;
            return null;
        }

        private static bool Lists(Bundle b, string path) { return path != null && b.assets.Any(a => string.Equals(a, Normal(path), StringComparison.OrdinalIgnoreCase)); }

        private static string Normal(string path) { return path.Replace('\\', '/').Trim(); }

        private static List<Bundle> Missing(Catalog c) { return c.bundles.Where(b => !IsCached(b)).ToList(); }

        private static bool IsCached(Bundle b)
        {
            string file = CachePath(b.file);
            return File.Exists(file) && new FileInfo(file).Length == b.size && Hash(File.ReadAllBytes(file)) == b.hash;
        }

        private static string Hash(byte[] data)
        {
            using (SHA1 sha = SHA1.Create())
            {
                return string.Concat(sha.ComputeHash(data).Select(x => x.ToString("x2")));
            }
        }

        private static string CachePath(string file)
        {
            if (string.IsNullOrEmpty(file) || Path.GetFileName(file) != file) throw new ArgumentException("bad cache file name: " + file);
            return Path.Combine(Caching.currentCacheForWriting.path, file);
        }

        private static Catalog LocalCatalog()
        {
            string file = CachePath(CatalogFile);
            return File.Exists(file) ? Parse(File.ReadAllText(file)) : null;
        }

        private static Catalog Parse(string text)
        {
            try
            {
                Catalog c = JsonUtility.FromJson<Catalog>(text);
                if (c?.bundles != null && c.bundles.All(b => b.file != null && Path.GetFileName(b.file) == b.file)) return c;
            }
            catch (Exception e)
            {
                Logger.Error("bad catalog: " + e.Message);
                return null;
            }
            Logger.Error("bad catalog");
            return null;
        }

        // The cached catalog, else the remote one (stored), else null; on a later frame.
        private static void WithCatalog(Action<Catalog> then)
        {
            Catalog local = LocalCatalog();
            if (local != null)
            {
                StandIn.Post(() => then(local));
                return;
            }
            FetchCatalog(WebRequestCommand.UpdateCatalog, (remote, text) =>
            {
                if (remote != null) File.WriteAllText(CachePath(CatalogFile), text);
                then(remote);
            });
        }

        private static void FetchCatalog(WebRequestCommand command, Action<Catalog, string> then)
        {
            Fetch(CatalogFile, command, data =>
            {
                string text = data == null ? null : new StreamReader(new MemoryStream(data)).ReadToEnd();
                then(text == null ? null : Parse(text), text);
            });
        }

        // GETs <remote URL>/<name> with the callbacks; then(body, or null on failure) on the host thread.
        private static void Fetch(string name, WebRequestCommand command, Action<byte[]> then)
        {
            if (remoteUrl == null)
            {
                Logger.Error(command + ": no remote URL set");
                StandIn.Post(() => then(null));
                return;
            }
            UnityWebRequest req = UnityWebRequest.Get(remoteUrl + "/" + name);
            TAsyncOperation.Run(() => beforeSend?.Invoke(req, command));
            req.SendWebRequest().completed += _ =>
            {
                TAsyncOperation.Run(() => onResult?.Invoke(req, command));
                byte[] data = req.result == UnityWebRequest.Result.Success ? req.downloadHandler.data : null;
                if (data == null) Logger.Error(command + " failed: " + req.url + " - " + req.error);
                req.Dispose();
                then(data);
            };
        }
    }
}
