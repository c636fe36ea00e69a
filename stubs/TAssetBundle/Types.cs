// Stand-in for the TAssetBundle asset's public types: async operations, asset references and handles, download info.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TAssetBundle
{
    public enum WebRequestCommand { CheckCatalog, UpdateCatalog, DownloadAssetBundle }

    /// <summary>Completes on the host thread; a handler added after completion runs on the next frame.</summary>
    public class TAsyncOperation
    {
        private readonly List<KeyValuePair<Delegate, Action>> handlers = new List<KeyValuePair<Delegate, Action>>();

        public bool IsDone { get; private set; }

        public event Action OnComplete { add => Then(value, value); remove => Remove(value); }

        protected void Then(Delegate key, Action run)
        {
            if (IsDone) StandIn.Post(run);
            else handlers.Add(new KeyValuePair<Delegate, Action>(key, run));
        }

        protected void Remove(Delegate key) { handlers.RemoveAll(h => h.Key == key); }

        internal void Finish()
        {
            IsDone = true;
            KeyValuePair<Delegate, Action>[] due = handlers.ToArray();
            handlers.Clear();
            foreach (var h in due) Run(h.Value);
        }

        internal static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class TAsyncOperation<T> : TAsyncOperation
    {
        private Action<T> progress;

        public T Result { get; private set; }

        public new event Action<T> OnComplete { add => Then(value, () => value(Result)); remove => Remove(value); }

        public event Action<T> OnProgress { add => progress += value; remove => progress -= value; }

        internal void Finish(T result)
        {
            Result = result;
            Finish();
        }

        internal void Progress(T value) { Run(() => progress?.Invoke(value)); }
    }

    public class AssetBundleDownloadInfo
    {
        internal bool failed;
        public long DownloadedSize { get; internal set; }
        public long TotalDownloadSize { get; internal set; }
        public bool IsDownloadComplete() { return !failed && DownloadedSize >= TotalDownloadSize; }
    }

    /// <summary>A reference to an asset by its project path, as set in a scene.</summary>
    [Serializable]
    public class AssetRef
    {
        [SerializeField] private string path;

        public AssetRef() { }
        public AssetRef(string path) { this.path = path; }

        public string Path => path;
        public override string ToString() { return path; }
    }

    [Serializable]
    public class SceneAssetRef : AssetRef
    {
        public SceneAssetRef() { }
        public SceneAssetRef(string path) : base(path) { }

        /// <summary>The scene name: the file name without folder and extension.</summary>
        public string FileName => System.IO.Path.GetFileNameWithoutExtension(Path ?? string.Empty);
    }

    /// <summary>Names the asset type an AssetRef field may hold (an editor hint).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AssetTypeAttribute : Attribute
    {
        public Type AssetType { get; }
        public AssetTypeAttribute(Type assetType) { AssetType = assetType; }
    }

    public class AssetInfo
    {
        public string Path { get; }
        public Object Asset { get; }
        internal AssetInfo(string path, Object asset) { Path = path; Asset = asset; }
    }

    /// <summary>A loaded asset; invalid (Get() null) when the load failed.</summary>
    public class AssetHandle<T> where T : Object
    {
        public AssetInfo Info { get; }
        public bool IsValid => Info.Asset != null;
        internal AssetHandle(string path, Object asset) { Info = new AssetInfo(path, asset); }
        public T Get() { return Info.Asset as T; }
        /// <summary>Lets the loaded asset go, so the next load reads it from its bundle again.</summary>
        public void Release() { TAssetBundles.Unload(typeof(T), Info.Path); }
    }
}
