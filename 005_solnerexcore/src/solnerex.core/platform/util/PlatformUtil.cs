using System;
using solnerex.core.platform;
using UnityEngine;

namespace solnerex.core.platform.util
{
    public static class PlatformUtil
    {
        /// The project's platforms; GameInit sets it at the start.
        public static IPlatformUtil ProjectPlatform { get; set; }

        public static uint CurrentPlatform
        {
            get { return ProjectPlatform.CurrentPlatform; }
        }

        public static string CurrentPlatformAsString
        {
            get { return ProjectPlatform.CurrentPlatformAsString; }
        }

        /// The screen's diagonal, in inches.
        public static float GetDiagonalScreenSize()
        {
            float width = Screen.width / Screen.dpi;
            float height = Screen.height / Screen.dpi;
            return Mathf.Sqrt(width * width + height * height);
        }

        /// The UTC time now, in milliseconds since 1970.
        public static long GetUtcTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
