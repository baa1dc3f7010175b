namespace solnerex.core.timers
{
    /// When a shown timer appears and starts counting, from its timer, and whether it has yet.
    public class TimerConfig
    {
        public TimerConfig(Timer timer)
        {
            ShowAt = timer.ShowAt;
            ActiveAt = timer.ActiveAt;
        }

        public double ShowAt { get; private set; }

        public double ActiveAt { get; private set; }

        public bool Shown { get; set; }

        public bool Active { get; set; }

        public void Reset()
        {
            Shown = false;
            Active = false;
        }
    }
}
