using solnerex.core.input.transforms;

namespace solnerex.core.input.click
{
    // Sent up from the transform a press went down and came up on; Consecutive counts quick repeated clicks.
    public class ClickedEvent : TransformPressEvent
    {
        public readonly int Consecutive;

        public ClickedEvent(Press press, int consecutive) : base(press)
        {
            this.Consecutive = consecutive;
        }
    }
}
