/*
 * Wraps a count of milliseconds since the Unix epoch as a value type, with calendar fields,
 * shifting by time spans, comparison and subtraction. Each calendar value is recomputed from
 * Milliseconds on every access rather than stored.
 */
namespace solnerex.core.wargServer
{
    /// A moment as the game server counts it: milliseconds since the Unix epoch.
    public struct WargTime
    {
        public WargTime(long milliseconds)
        {
            Milliseconds = milliseconds;
        }

        public long Milliseconds { get; private set; }

        private System.DateTime utc { get { return System.DateTimeOffset.FromUnixTimeMilliseconds(Milliseconds).UtcDateTime; } }

        public System.DateTime AsLocalTime { get { return utc.ToLocalTime(); } }

        /// <summary>
        /// Calendar fields come from UTC, so near midnight they can show a different date than
        /// AsLocalTime.
        /// </summary>
        public int Month { get { return utc.Month; } }

        public int Day { get { return utc.Day; } }

        public int Hour { get { return utc.Hour; } }

        public int Minute { get { return utc.Minute; } }

        public WargTime AddHours(double hours)
        {
            return AddTimeSpan(System.TimeSpan.FromHours(hours));
        }

        public WargTime AddTimeSpan(System.TimeSpan span)
        {
            return this + span;
        }

        public static WargTime FromMilliseconds(long milliseconds)
        {
            return new WargTime(milliseconds);
        }

        public static WargTime operator +(WargTime time, System.TimeSpan span)
        {
            // The cast cuts fractions of a millisecond: adding 1.7 ms moves the time by 1 ms, and
            // AddHours(0.5) adds 1800000 ms.
            return new WargTime(time.Milliseconds + (long)span.TotalMilliseconds);
        }

        public static bool operator >(WargTime a, WargTime b)
        {
            return a.Milliseconds > b.Milliseconds;
        }

        public static bool operator <(WargTime a, WargTime b)
        {
            return a.Milliseconds < b.Milliseconds;
        }

        public static bool operator >=(WargTime a, WargTime b)
        {
            return a.Milliseconds >= b.Milliseconds;
        }

        public static bool operator <=(WargTime a, WargTime b)
        {
            return a.Milliseconds <= b.Milliseconds;
        }

        public static System.TimeSpan operator -(WargTime a, WargTime b)
        {
            // Subtraction gives a TimeSpan that is negative when a is earlier: 5000 ms minus 8000
            // ms is minus three seconds.
            return System.TimeSpan.FromMilliseconds(a.Milliseconds - b.Milliseconds);
        }
    }
}
