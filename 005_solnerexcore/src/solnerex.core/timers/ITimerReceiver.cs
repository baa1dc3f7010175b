namespace solnerex.core.timers
{
    /// What shows a named timer: the timer's name and whose it is.
    public interface ITimerReceiver
    {
        string TimerName { get; }

        TimerType Type { get; }
    }
}
