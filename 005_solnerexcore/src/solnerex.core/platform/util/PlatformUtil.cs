using System;

namespace solnerex.core.platform.util
{
    public static class PlatformUtil
    {
        /// The UTC time now, in milliseconds since 1970.
        public static long GetUtcTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
