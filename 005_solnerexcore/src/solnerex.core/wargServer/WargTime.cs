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

        public static WargTime FromMilliseconds(long milliseconds)
        {
            return new WargTime(milliseconds);
        }

        public static WargTime operator +(WargTime time, System.TimeSpan span)
        {
            return new WargTime(time.Milliseconds + (long)span.TotalMilliseconds);
        }

        public static System.TimeSpan operator -(WargTime a, WargTime b)
        {
            return System.TimeSpan.FromMilliseconds(a.Milliseconds - b.Milliseconds);
        }
    }
}
