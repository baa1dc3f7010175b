// Stand-in for UnityEngine.SystemInfo: the machine the player runs on.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        /// <summary>
        /// Fixed to Desktop here, while Unity reports the kind of device actually running.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }

        /// The battery's charge from 0 to 1, read from the system's first battery; -1 where there is none.
        public static float batteryLevel
        {
            get
            {
                try
                {
                    // Read only from Linux's power-supply folder, so other systems get -1.
                    foreach (var supply in System.IO.Directory.GetDirectories("/sys/class/power_supply", "BAT*"))
                    {
                        return int.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(supply, "capacity")).Trim()) / 100f;
                    }
                }
                catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException || e is FormatException) { }
                return -1f;
            }
        }
    }
}
