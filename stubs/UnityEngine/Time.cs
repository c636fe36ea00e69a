// Stand-in for the Unity engine's Time: every clock comes from the stand-in's frame clock (1/60 s a frame), so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Frame = 1f / 60f;
        internal static double now, unscaledNow, fixedNow, nextFixed, levelLoaded;
        internal static int frames;
        internal static bool inFixed;

        /// <summary>
        /// Unity measures this from real frame time capped by maximumDeltaTime; this stub gives a
        /// fixed 1/60 s times timeScale and does not apply maximumDeltaTime here.
        /// </summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : Frame * timeScale;
        public static float unscaledDeltaTime => inFixed ? fixedDeltaTime : Frame;
        /// <summary>
        /// Unity smooths this over recent frames; here it simply equals deltaTime.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)timeAsDouble;
        public static double timeAsDouble => inFixed ? fixedNow : now;
        public static float unscaledTime => (float)unscaledNow;
        public static double unscaledTimeAsDouble => unscaledNow;
        public static float fixedTime => (float)fixedNow;
        public static float fixedUnscaledTime => (float)fixedNow;
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static double realtimeSinceStartupAsDouble => unscaledNow;
        public static float timeSinceLevelLoad => (float)(now - levelLoaded);
        public static int frameCount => frames;
        public static bool inFixedTimeStep => inFixed;

        internal static void Advance()
        {
            frames++;
            unscaledNow += Frame;
            now += Frame * timeScale;
        }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = nextFixed = levelLoaded = 0;
            frames = 0;
            inFixed = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
