using solnerex.core.input.transforms;

namespace solnerex.core.input.click
{
    /// Sent up from the transform a press has just gone down on.
    public class DownEvent : TransformPressEvent
    {
        public DownEvent(Press press) : base(press)
        {
        }
    }
}
