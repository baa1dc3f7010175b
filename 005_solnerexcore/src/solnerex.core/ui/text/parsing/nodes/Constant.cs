namespace solnerex.core.ui.text.parsing.nodes
{
    /// A token that stands for a value (an attribute's, a number, a word).
    public sealed class Constant : Node
    {
        readonly object value;

        public Constant(object value)
        {
            this.value = value;
        }

        public override object Evaluate(object[] arguments)
        {
            return value;
        }
    }
}
