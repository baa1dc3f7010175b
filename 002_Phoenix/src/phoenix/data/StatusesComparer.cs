using phoenix.enums;

namespace phoenix.data
{
    /// Orders and compares Statuses values by their number.
    public sealed class StatusesComparer : EnumComparer<Statuses>
    {
        public static readonly StatusesComparer Default = new StatusesComparer();
    }
}
