using System;

namespace solnerex.core
{
    /// Marks a parameter whose contents the method changes.
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class WillBeMutatedAttribute : Attribute
    {
    }
}
