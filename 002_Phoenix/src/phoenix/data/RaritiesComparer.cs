using phoenix.enums;

namespace phoenix.data
{
    /// Orders and compares Rarities values by their number.
    public sealed class RaritiesComparer : EnumComparer<Rarities>
    {
        /// <summary>
        /// Shared instance. The comparer holds no state, so one serves every dictionary and sort.
        /// </summary>
        public static readonly RaritiesComparer Default = new RaritiesComparer();
    }
}
