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
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }
}
