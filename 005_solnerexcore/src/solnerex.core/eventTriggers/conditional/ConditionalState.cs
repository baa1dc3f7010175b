namespace solnerex.core.eventTriggers.conditional
{
    /// A state of the game that a tutorial's step waits on (satisfied or not).
    public abstract class ConditionalState
    {
        public abstract bool Satisfied();
    }
}
