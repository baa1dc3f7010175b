using solnerex.core.input.transforms;

namespace solnerex.core.input.click
{
    /// Sent up from the transform of a long press when that press is released.
    public class LongPressEndedEvent : TransformPressEvent
    {
        /// <summary>
        /// The press whose release ends the long press.
        /// </summary>
        public LongPressEndedEvent(Press press) : base(press)
        {
        }
    }
}
