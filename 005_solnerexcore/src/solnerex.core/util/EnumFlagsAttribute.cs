using UnityEngine;

namespace solnerex.core.util
{
    /// Marks a serialized flags-enum field so that the inspector lets several of its values be picked together.
    public sealed class EnumFlagsAttribute : PropertyAttribute
    {
    }
}
