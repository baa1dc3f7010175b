using System;

namespace solnerex.core.match.commands
{
    /// Marks the constructor that builds the command of the server's sequence of that name.
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = true)]
    public sealed class SequenceCommandConstructorAttribute : Attribute
    {
        public SequenceCommandConstructorAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
