// Stand-in for UnityEngine.Time: the engine loop advances it by one frame's length each frame (scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The clock starts when this class is first used, not when the player starts as in Unity,
        /// and reset() leaves it running.
        /// </summary>
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static int renderedFrameCount { get { return frameCount; } }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void reset()
        {
            time = 0;
            deltaTime = 0;
            unscaledTime = 0;
            unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
