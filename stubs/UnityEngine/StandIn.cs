// The host's side of the engine stand-in (no such class in the engine): the host (Player or a test) registers
// scenes, prefabs and resources, runs frames, presses keys, and reads what the program asked of the engine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        private const int LogCapacity = 10000;
        private const int BackgroundWaitMilliseconds = 10000;
        private static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        private static readonly List<string> logLines = new List<string>();
        private static readonly List<Stopwatch> background = new List<Stopwatch>();
        private static readonly Dictionary<string, Object> builtAssets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Func<Object>> Prefabs = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Func<Object>> Resources = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        internal static int MainThread = Thread.CurrentThread.ManagedThreadId;
        internal static bool InFrame;

        // Settings the host may change; null means the default (see Application).
        public static string DataPath { get; set; }
        public static string PersistentDataPath { get; set; }
        public static string CachePath { get; set; }
        public static string AppVersion { get; set; }
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        // Names a layer for LayerMask.NameToLayer (the built-in layers and the project's own come named; see LayerMask).
        public static void SetLayerName(int layer, string name) { LayerMask.Names[layer] = name; }

        // What the program asked of the engine.
        public static bool QuitRequested { get; set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<KeyValuePair<string, IDictionary<string, object>>> AnalyticsEvents { get; } = new List<KeyValuePair<string, IDictionary<string, object>>>();

        // The plugged-in webcam: the next frame's pixels for a width and height (null: no camera).
        public static Func<int, int, Color[]> WebCamFrame { get; set; }

        // The vertices that GL drew in the last frame's rendering (a copy).
        public static Vector3[] GLVertices => GL.Drawn.ToArray();

        // The last lines the Debug log wrote (a copy).
        public static IReadOnlyList<string> LogLines
        {
            get
            {
                lock (logLines)
                {
                    return logLines.ToArray();
                }
            }
        }

        internal static string ExeDir
        {
            get
            {
                string exe = Assembly.GetEntryAssembly()?.Location;
                return string.IsNullOrEmpty(exe) ? AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(exe);
            }
        }

        public static void RegisterScene(string name, Action builder)
        {
            if (!SceneManager.BuildOrder.Contains(name))
            {
                SceneManager.BuildOrder.Add(name);
            }
            SceneManager.Builders[name] = builder;
        }

        // Loads the first scene at once (Single); its Start calls come with the first frame.
        public static void LoadFirstScene(string name)
        {
            MainThread = Thread.CurrentThread.ManagedThreadId;
            SceneManager.Load(name, LoadSceneMode.Single);
        }

        // A prefab is built once, on first request, kept inactive and out of every scene; its clones are live.
        public static void RegisterPrefab(string assetPath, Func<GameObject> build) { Prefabs[Key(assetPath)] = build; }

        public static bool TryGetPrefab(string path, out GameObject prefab)
        {
            bool found = TryGetAsset(Prefabs, path, out Object asset);
            prefab = asset as GameObject;
            return found && prefab != null;
        }

        // What Resources.Load returns for a path (without extension), built once on first request.
        public static void RegisterResource(string path, Func<Object> build) { Resources[Key(path)] = build; }

        internal static bool TryGetAsset(Dictionary<string, Func<Object>> registry, string path, out Object asset)
        {
            string key = (registry == Prefabs ? "prefab:" : "resource:") + Key(path);
            if (builtAssets.TryGetValue(key, out asset) && asset != null)
            {
                return true;
            }
            if (path == null || !registry.TryGetValue(Key(path), out Func<Object> build))
            {
                return false;
            }
            Object result = null;
            Engine.RunBatch(null, true, true, () => result = build());
            builtAssets[key] = asset = result;
            return asset != null;
        }

        private static string Key(string path) { return path?.Replace('\\', '/').Trim(); }

        // Gives the null serialized fields of a component what a scene would hold (see DESIGN "Scene wiring").
        public static void Wire(Component component) { Serialization.Wire(component); }

        // Thread-safe: the action runs on the host thread at the start of the next frame.
        public static void Post(Action action) { posted.Enqueue(action); }

        // Runs work on a background thread; frames wait for it (up to 10 s) so its results come at a repeatable frame.
        internal static void RunInBackground(Action work)
        {
            Stopwatch clock = Stopwatch.StartNew();
            lock (background)
            {
                background.Add(clock);
            }
            new Thread(() =>
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    lock (background)
                    {
                        background.Remove(clock);
                        Monitor.PulseAll(background);
                    }
                }
            }) { IsBackground = true, Name = "StandIn background" }.Start();
        }

        private static void WaitForBackground()
        {
            lock (background)
            {
                while (true)
                {
                    long youngest = background.Select(c => c.ElapsedMilliseconds).DefaultIfEmpty(BackgroundWaitMilliseconds).Min();
                    if (youngest >= BackgroundWaitMilliseconds)
                    {
                        return;
                    }
                    Monitor.Wait(background, (int)(BackgroundWaitMilliseconds - youngest));
                }
            }
        }

        // One frame, in the engine's order.
        public static void Frame()
        {
            MainThread = Thread.CurrentThread.ManagedThreadId;
            WaitForBackground();
            InFrame = true;
            try
            {
                RunFrame();
            }
            finally
            {
                InFrame = false;
            }
        }

        private static void RunFrame()
        {
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out Action action); n--)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            Input.BeginFrame();
            SceneManager.ProcessPending();
            Engine.RunStarts();
            for (int steps = 0; Time.nextFixed <= Time.now + 1e-9 && steps < 50; steps++)
            {
                Time.fixedNow = Time.nextFixed;
                Time.nextFixed += Math.Max(Time.fixedDeltaTime, 0.0001f);
                Time.inFixed = true;
                try
                {
                    Engine.fixedSteps++;
                    Engine.RunUpdates(h => h.FixedUpdate);
                    Physics.Simulate(Time.fixedDeltaTime);
                    Coroutines.Run(Coroutines.Fixed);
                }
                finally
                {
                    Time.inFixed = false;
                }
            }
            Engine.RunStarts();
            Engine.RunUpdates(h => h.Update);
            Coroutines.Run(Coroutines.Normal);
            Invokes.Run();
            Engine.RunUpdates(h => h.LateUpdate);
            // Rendering: OnRenderObject once a frame, as for the one camera.
            GL.Drawn.Clear();
            if (Camera.main != null)
            {
                Engine.RunUpdates(h => h.OnRenderObject);
            }
            Coroutines.Run(Coroutines.EndOfFrame);
            Engine.ProcessDestroys();
            Time.Advance();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        // Runs frames until the condition holds (checked before each frame); false if maxFrames ran without it.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Frame();
            }
            return condition();
        }

        // The host ends the run: Application.quitting, OnApplicationQuit, then every object is destroyed.
        public static void Shutdown()
        {
            Application.RaiseQuitting();
            Engine.Quit();
        }

        // Input for the next frame.
        public static void PressKey(KeyCode key) { Input.Queue(key, true, false); }
        public static void ReleaseKey(KeyCode key) { Input.Queue(key, false, false); }
        public static void MoveMouse(Vector3 position) { Input.QueueMouse(position); }

        // The button goes down at the next frame and up at the one after, at that position.
        public static void ClickMouse(int button, Vector3 position)
        {
            Input.QueueMouse(position);
            Input.Queue(KeyCode.Mouse0 + button, true, true);
        }

        // Back to a fresh start for the next test in the same process (registered builders are kept).
        public static void Reset()
        {
            MainThread = Thread.CurrentThread.ManagedThreadId;
            Engine.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            SceneManager.Reset();
            Physics.Reset();
            builtAssets.Clear();
            while (posted.TryDequeue(out _))
            {
            }
            Time.Reset();
            Input.Reset();
            WebCamFrame = null;
            GL.Drawn.Clear();
            Screen.Reset();
            Random.InitState(0);
            PlayerPrefs.Reload();
            Application.ClearEvents();
            QuitRequested = false;
            lock (OpenedUrls)
            {
                OpenedUrls.Clear();
            }
            lock (AnalyticsEvents)
            {
                AnalyticsEvents.Clear();
            }
            lock (logLines)
            {
                logLines.Clear();
            }
        }

        internal static void AddLogLine(string line)
        {
            lock (logLines)
            {
                logLines.Add(line);
                if (logLines.Count > LogCapacity)
                {
                    logLines.RemoveRange(0, logLines.Count - LogCapacity);
                }
            }
        }
    }
}
