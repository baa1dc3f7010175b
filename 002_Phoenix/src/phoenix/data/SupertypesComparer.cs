using phoenix.enums;

namespace phoenix.data
{
    /// Orders and compares Supertypes values by their number.
    public sealed class SupertypesComparer : EnumComparer<Supertypes>
    {
        public static readonly SupertypesComparer Default = new SupertypesComparer();
    }
}
