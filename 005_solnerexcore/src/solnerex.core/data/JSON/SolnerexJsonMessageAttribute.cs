using System;

namespace solnerex.core.data.JSON
{
    /// Marks a class as a message of the game server's session, read and written under its class name as "type".
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SolnerexJsonMessageAttribute : Attribute
    {
        public SolnerexJsonMessageAttribute(bool isClientOnly = false)
        {
            IsClientOnly = isClientOnly;
        }

        public bool IsClientOnly { get; private set; }
    }
}
