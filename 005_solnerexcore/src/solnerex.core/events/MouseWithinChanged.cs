namespace solnerex.core.events
{
    // Sent up from the transform the mouse pointer came over or left (the front-most under it).
    public abstract class MouseWithinChanged : BubbleEvent
    {
    }
}
