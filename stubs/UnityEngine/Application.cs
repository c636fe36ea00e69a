// Stand-in for the Unity engine's player settings and environment (Application, Screen, Caching).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        [ThreadStatic]
        private static bool raising;

        public static string dataPath => Slashes(StandIn.DataPath ?? Environment.GetEnvironmentVariable("STANDIN_DATA_PATH") ?? Path.Combine(StandIn.ExeDir, "Program_Data"));
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath => Folder(StandIn.PersistentDataPath ?? Environment.GetEnvironmentVariable("STANDIN_PERSISTENT_PATH") ?? Path.Combine(StandIn.ExeDir, "persistent"));
        public static string temporaryCachePath => Folder(persistentDataPath + "/Temp");

        public static string version
        {
            get
            {
                if (StandIn.AppVersion != null)
                {
                    return StandIn.AppVersion;
                }
                string file = Path.Combine(dataPath, "app_version.txt");
                return File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
            }
        }

        /// <summary>
        /// Fixed values here, where Unity reads the product and company names from the player
        /// settings.
        /// </summary>
        public static string productName => "Program";
        public static string companyName => "DefaultCompany";
        /// <summary>
        /// The platform is always reported as a Windows player outside the editor, whatever machine
        /// runs it, where Unity reports the real one.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability => StandIn.InternetReachability;
        public static SystemLanguage systemLanguage => StandIn.SystemLanguage;

        /// <summary>
        /// Quit only raises a flag for the host to read, where Unity shuts the player down; the
        /// overload below also drops its exit code.
        /// </summary>
        public static void Quit() { StandIn.QuitRequested = true; }
        public static void Quit(int exitCode) { StandIn.QuitRequested = true; }

        /// <summary>
        /// Records the URL for the host instead of opening it, as Unity would, in the system's
        /// browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            lock (StandIn.OpenedUrls)
            {
                StandIn.OpenedUrls.Add(url);
            }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type, bool onMainThread)
        {
            // A handler that throws is skipped, and what a handler logs is not handed to the handlers again.
            if (raising)
            {
                return;
            }
            raising = true;
            try
            {
                logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
                if (onMainThread)
                {
                    logMessageReceived?.Invoke(condition, stackTrace, type);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                raising = false;
            }
        }

        internal static void RaiseQuitting() { quitting?.Invoke(); }

        internal static void ClearEvents()
        {
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            quitting = null;
        }

        private static string Slashes(string path) { return path.Replace('\\', '/').TrimEnd('/'); }

        private static string Folder(string path)
        {
            path = Slashes(path);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3,
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get { return fullScreenMode != FullScreenMode.Windowed; } set { fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; } }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        /// <summary>
        /// The refresh rate is fixed at 60 and dpi at 96, and the list of resolutions holds only
        /// the current one, unlike Unity, which reports the display's own.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        public static float dpi => 96f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed); }
        /// <summary>
        /// The preferred refresh rate is ignored here.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }

        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = mode;
        }

        internal static void Reset() { SetResolution(1920, 1080, FullScreenMode.FullScreenWindow); sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public struct Cache
    {
        public string path { get; internal set; }
        public bool valid => path != null;
        public bool ready => valid;
    }

    public static class Caching
    {
        public static bool ready => true;

        // The asset-bundle cache folder, made when asked for.
        public static Cache currentCacheForWriting
        {
            get
            {
                string path = (StandIn.CachePath ?? Application.persistentDataPath + "/AssetBundleCache").Replace('\\', '/');
                Directory.CreateDirectory(path);
                return new Cache { path = path };
            }
        }

        public static bool ClearCache()
        {
            DirectoryInfo dir = new DirectoryInfo(currentCacheForWriting.path);
            foreach (FileSystemInfo entry in dir.GetFileSystemInfos())
            {
                if (entry is DirectoryInfo d)
                {
                    d.Delete(true);
                }
                else
                {
                    entry.Delete();
                }
            }
            return true;
        }
    }
}
