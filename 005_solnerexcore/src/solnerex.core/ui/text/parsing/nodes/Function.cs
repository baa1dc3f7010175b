using System;

namespace solnerex.core.ui.text.parsing.nodes
{
    /// A member function of a dynamic text, such as {List.Contains(Item)}: called on a value with a fixed number of arguments.
    public sealed class Function : Node
    {
        readonly Func<object[], object> body;

        public Function(string name, int argumentCount, Func<object[], object> body)
        {
            Name = name;
            ArgumentCount = argumentCount;
            this.body = body;
        }

        public string Name { get; private set; }

        public int ArgumentCount { get; private set; }

        public override object Evaluate(object[] arguments)
        {
            if (arguments.Length != ArgumentCount + 1)
            {
                throw new FormatException(Name + " takes " + ArgumentCount + " argument(s), not " + (arguments.Length - 1) + ".");
            }
            return body(arguments);
        }
    }
}
