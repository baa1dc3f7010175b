using solnerex.core.events;

namespace solnerex.core.input.click
{
    // Sent up from the transform a press went down and came up on; Consecutive counts quick repeated clicks.
    public class ClickedEvent : BubbleEvent
    {
        public readonly int Consecutive;

        public ClickedEvent(int consecutive)
        {
            this.Consecutive = consecutive;
        }
    }
}
