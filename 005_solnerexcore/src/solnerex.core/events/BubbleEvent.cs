namespace solnerex.core.events
{
    // An event sent to a transform that bubbles up through its parents to their listeners.
    public abstract class BubbleEvent
    {
    }
}
