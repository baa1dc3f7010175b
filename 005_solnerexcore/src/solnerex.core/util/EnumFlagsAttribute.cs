using UnityEngine;

namespace solnerex.core.util
{
    /// Marks a serialized enum field whose value is a set of flags, so that an inspector offers several to tick.
    public sealed class EnumFlagsAttribute : PropertyAttribute
    {
    }
}
