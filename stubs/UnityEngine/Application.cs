// Stand-in for UnityEngine.Application: the platform, the player's data folder, and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        static string dataFolder;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static string productName { get { return "Phoenix"; } }
        /// The link the player was opened with: none on a desktop player.
        public static string absoluteURL { get { return string.Empty; } }
        public static string identifier { get { return "com.solnerex.phoenix"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// The player's cache folder, beside the data folder (as the engine keeps them apart), made when the player starts.
        public static string temporaryCachePath { get { return persistentDataPath + "-cache"; } }

        /// Asks the player to stop; the player's frame loop reads EngineLoop.QuitRequested.
        public static void Quit() { EngineLoop.QuitRequested = true; }

        /// The player has no browser: the address goes to the log.
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// The player's data folder: PHOENIX_DATA_PATH, else a folder in the temporary folder.
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null) reset(null);
                return dataFolder;
            }
        }

        internal static void reset(string path)
        {
            dataFolder = path ?? Environment.GetEnvironmentVariable("PHOENIX_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "phoenix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
            Directory.CreateDirectory(dataFolder + "-cache");
        }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
    }
}
