// Stand-in for UnityEngine.Time: the engine loop advances it by one frame's length each frame.
namespace UnityEngine
{
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void advance(float seconds)
        {
            deltaTime = seconds;
            time += seconds;
        }

        internal static void reset()
        {
            time = 0;
            deltaTime = 0;
            frameCount = 0;
        }
    }
}
