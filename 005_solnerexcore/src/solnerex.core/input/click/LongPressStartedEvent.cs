using solnerex.core.input.transforms;

namespace solnerex.core.input.click
{
    /// Sent up from the transform a press has been held on, without moving, long enough.
    public class LongPressStartedEvent : TransformPressEvent
    {
        /// <summary>
        /// The press held still long enough; its transform is where the event starts.
        /// </summary>
        public LongPressStartedEvent(Press press) : base(press)
        {
        }
    }
}
