// Stand-in for the Unity engine's scene management: a scene is built by the builder the host registered for
// its name (StandIn.RegisterScene); loads take effect at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    internal sealed class SceneData
    {
        private static int lastHandle;
        internal readonly int handle = ++lastHandle;
        internal string name;
        internal int buildIndex;
        internal bool loaded = true;
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public int handle => data?.handle ?? 0;
        public string name => data?.name;
        /// <summary>
        /// The path is built from the scene name under a fixed folder, not read from the project as
        /// it is in Unity.
        /// </summary>
        public string path => data == null ? string.Empty : "Assets/Scenes/" + data.name + ".unity";
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public int rootCount => GetRootGameObjects().Length;

        public bool IsValid() { return data != null && (data.loaded || SceneManager.IsDontDestroyOnLoad(data)); }

        public GameObject[] GetRootGameObjects()
        {
            SceneData d = data;
            return Engine.objects.Where(g => !g.destroyed && !g.isAsset && g.sceneData == d && g.transform.parent == null).ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        internal SceneData Data => data;

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public bool Equals(Scene other) { return data == other.data; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        private sealed class Pending
        {
            internal string load;
            internal SceneData unload;
            internal LoadSceneMode mode;
            internal AsyncOperation op;
        }

        private static readonly List<SceneData> loaded = new List<SceneData>();
        private static readonly List<Pending> pending = new List<Pending>();
        private static SceneData active, dontDestroy;
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static readonly List<string> BuildOrder = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // The scene new objects go to; an unnamed empty scene until one is loaded.
        internal static SceneData Active
        {
            get
            {
                if (active == null)
                {
                    active = new SceneData { name = string.Empty, buildIndex = -1 };
                    loaded.Add(active);
                }
                return active;
            }
        }

        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => BuildOrder.Count;

        public static Scene GetActiveScene() { return new Scene(Active); }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }
        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(loaded.FirstOrDefault(s => s.buildIndex == buildIndex)); }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.Data == null || !scene.Data.loaded)
            {
                return false;
            }
            SceneData previous = Active;
            active = scene.Data;
            Raise(() => activeSceneChanged?.Invoke(new Scene(previous), scene));
            return true;
        }

        /// <summary>
        /// This stub has no root check, unlike Unity, which moves only root GameObjects between
        /// scenes.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            foreach (GameObject g in Engine.Hierarchy(go))
            {
                g.sceneData = scene.Data;
            }
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { pending.Add(new Pending { load = sceneName, mode = mode }); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= BuildOrder.Count)
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            LoadScene(BuildOrder[sceneBuildIndex], mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            pending.Add(new Pending { load = sceneName, mode = mode, op = op });
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return sceneBuildIndex >= 0 && sceneBuildIndex < BuildOrder.Count ? LoadSceneAsync(BuildOrder[sceneBuildIndex], mode) : null;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.Data == null || !scene.Data.loaded || loaded.Count < 2)
            {
                Debug.LogWarning("Scene to unload is invalid or is the last loaded scene: " + scene.name);
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            pending.Add(new Pending { unload = scene.Data, op = op });
            return op;
        }

        internal static bool IsDontDestroyOnLoad(SceneData d) { return d != null && d == dontDestroy; }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            dontDestroy = dontDestroy ?? new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };
            MoveGameObjectToScene(go, new Scene(dontDestroy));
        }

        // At the start of a frame: the loads and unloads asked for before it, in order; an async load
        // waits while its allowSceneActivation is false, and so do the ones after it.
        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                Pending p = pending[0];
                if (p.op != null && p.load != null && !p.op.allowSceneActivation)
                {
                    // Progress jumps straight to 0.9 while activation waits, where Unity reports
                    // it rising during the load.
                    p.op.SetProgress(0.9f);
                    return;
                }
                pending.RemoveAt(0);
                if (p.load != null)
                {
                    Load(p.load, p.mode);
                }
                else
                {
                    Unload(p.unload);
                }
                p.op?.Finish();
            }
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in Engine.objects.ToArray())
                {
                    if (!g.destroyed && !g.isAsset && g.transform.parent == null && g.sceneData != dontDestroy)
                    {
                        Engine.DestroyNow(g);
                    }
                }
                foreach (SceneData s in loaded.ToArray())
                {
                    Unload(s);
                }
            }
            SceneData scene = new SceneData { name = name, buildIndex = BuildOrder.IndexOf(name) };
            loaded.Add(scene);
            SceneData previous = active;
            if (mode == LoadSceneMode.Single)
            {
                active = scene;
                Time.levelLoaded = Time.now;
            }
            // A name without a builder still loads, as an empty scene with a log line, where a
            // Unity player logs an error for a scene that is not in the build and loads nothing.
            Builders.TryGetValue(name, out Action builder);
            if (builder == null)
            {
                Debug.Log("[StandIn] no builder for scene " + name);
            }
            Engine.RunBatch(scene, false, true, builder ?? (() => { }));
            if (mode == LoadSceneMode.Single)
            {
                Raise(() => activeSceneChanged?.Invoke(new Scene(previous), new Scene(scene)));
            }
            Raise(() => sceneLoaded?.Invoke(new Scene(scene), mode));
        }

        private static void Unload(SceneData scene)
        {
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.destroyed && g.sceneData == scene && g.transform.parent == null)
                {
                    Engine.DestroyNow(g);
                }
            }
            scene.loaded = false;
            loaded.Remove(scene);
            if (active == scene)
            {
                active = loaded.FirstOrDefault();
            }
            Raise(() => sceneUnloaded?.Invoke(new Scene(scene)));
        }

        private static void Raise(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset()
        {
            loaded.Clear();
            pending.Clear();
            active = dontDestroy = null;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
