using phoenix.enums;

namespace phoenix.data
{
    /// Orders and compares VisualCardTypes values by their number.
    public sealed class VisualCardTypesComparer : EnumComparer<VisualCardTypes>
    {
        public static readonly VisualCardTypesComparer Default = new VisualCardTypesComparer();
    }
}
