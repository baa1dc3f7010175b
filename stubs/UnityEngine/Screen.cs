// Stand-in for UnityEngine.Screen: the player's window, 1280x720 unless the game sets a resolution.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }

        /// The display's full-screen modes: the stand-in's display offers 1280x720 and 1920x1080.
        public static Resolution[] resolutions
        {
            get { return new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void reset() { SetResolution(1280, 720, false); }
    }
}

namespace UnityEngine.Device
{
    /// Stand-in for UnityEngine.Device.Screen: the device's screen, the same as UnityEngine.Screen here.
    public static class Screen
    {
        public static int width { get { return UnityEngine.Screen.width; } }
        public static int height { get { return UnityEngine.Screen.height; } }
        public static float dpi { get { return UnityEngine.Screen.dpi; } }
    }
}
