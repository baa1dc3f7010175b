using System;

namespace solnerex.core.match.commands
{
    /// Marks the constructor that builds a command from a received message (its one parameter's type);
    /// IsOverride makes it win over another command built from the same message type.
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class MessageCommandConstructorAttribute : Attribute
    {
        public bool IsOverride { get; set; }
    }
}
