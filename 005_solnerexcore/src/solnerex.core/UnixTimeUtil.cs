using System;

namespace solnerex.core
{
    /// Times as milliseconds since 1970 (UTC), as the servers count them.
    public static class UnixTimeUtil
    {
        public static long ToUnixTimeMilliseconds(DateTime time)
        {
            return new DateTimeOffset(time.ToUniversalTime()).ToUnixTimeMilliseconds();
        }

        public static DateTime DateTimeFromMilliseconds(long milliseconds)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).UtcDateTime;
        }
    }
}
