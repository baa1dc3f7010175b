using System;

namespace solnerex.core
{
    /// Marks a parameter whose contents the method only reads.
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class WillOnlyReadAttribute : Attribute
    {
    }
}
