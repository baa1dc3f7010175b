using solnerex.core.input.transforms;

namespace solnerex.core.input.click
{
    /// Sent up from the transform a press went down on, when the press is released.
    public class UpEvent : TransformPressEvent
    {
        public UpEvent(Press press) : base(press)
        {
        }
    }
}
