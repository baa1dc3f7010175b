using solnerex.core.input.transforms;

namespace solnerex.core.input
{
    /// Sent to the InputManager's listeners when a press goes down, wherever it is.
    public class PressStartedEvent : TransformPressEvent
    {
        public PressStartedEvent(Press press) : base(press)
        {
        }
    }
}
