using solnerex.core.input.transforms;

namespace solnerex.core.input.drag
{
    /// Sent up from the transform a press went down on, once it has moved far enough to be a drag.
    public class DragStartedEvent : TransformPressEvent
    {
        public DragStartedEvent(Press press) : base(press)
        {
        }
    }
}
