namespace solnerex.core.ui.text.parsing.nodes
{
    /// What a token of a dynamic text stands for: a value, or a function called on one.
    public abstract class Node
    {
        /// The node's value; a member function gets the value it is called on first, then its arguments.
        public abstract object Evaluate(object[] arguments);
    }
}
