using System;

namespace solnerex.core.cheats
{
    /// Marks the constructor that builds the command of the cheat of that name from its arguments; a client-only cheat
    /// runs in the client alone.
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class CheatCommandConstructorAttribute : Attribute
    {
        public CheatCommandConstructorAttribute(string name, bool clientOnly = false)
        {
            Name = name;
            ClientOnly = clientOnly;
        }

        public string Name { get; private set; }

        public bool ClientOnly { get; private set; }
    }
}
