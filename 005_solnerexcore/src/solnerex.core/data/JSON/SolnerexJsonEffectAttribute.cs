using System;

namespace solnerex.core.data.JSON
{
    /// Marks a class as an effect carried in the game server's match messages, read under its class name as "type".
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SolnerexJsonEffectAttribute : Attribute
    {
    }
}
