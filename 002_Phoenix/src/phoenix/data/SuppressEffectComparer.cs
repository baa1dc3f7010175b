using phoenix.enums;

namespace phoenix.data
{
    /// Orders and compares SuppressEffects values by their number.
    public sealed class SuppressEffectComparer : EnumComparer<SuppressEffects>
    {
        public static readonly SuppressEffectComparer Default = new SuppressEffectComparer();
    }
}
