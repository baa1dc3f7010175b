using System;

namespace solnerex.core.platform
{
    /// Marks the project's IPlatformUtil.
    [AttributeUsage(AttributeTargets.Class)]
    public class PlatformUtilAttribute : Attribute
    {
    }
}
