namespace solnerex.core.timers
{
    /// Whose timers a timer is looked up among.
    public enum TimerType
    {
        Playmat
    }
}
