// Stand-in for UnityEngine.Application: the platform, the player's data folder, and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        static string dataFolder;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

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
        }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
    }
}
