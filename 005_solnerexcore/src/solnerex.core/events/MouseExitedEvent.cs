namespace solnerex.core.events
{
    // The mouse pointer left the transform.
    public class MouseExitedEvent : MouseWithinChanged
    {
    }
}
