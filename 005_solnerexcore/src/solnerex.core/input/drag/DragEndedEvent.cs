using solnerex.core.input.transforms;

namespace solnerex.core.input.drag
{
    /// Sent up from the transform a drag started on, when its press is released.
    public class DragEndedEvent : TransformPressEvent
    {
        public DragEndedEvent(Press press) : base(press)
        {
        }
    }
}
