namespace solnerex.core.events
{
    // The mouse pointer came over the transform.
    public class MouseEnteredEvent : MouseWithinChanged
    {
    }
}
