using solnerex.core.events;

namespace solnerex.core.input.transforms
{
    /// An event sent up from the transform a press is over, carrying that press.
    public abstract class TransformPressEvent : BubbleEvent
    {
        public readonly Press Press;

        protected TransformPressEvent(Press press)
        {
            this.Press = press;
        }
    }
}
