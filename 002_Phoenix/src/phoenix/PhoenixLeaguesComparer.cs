using phoenix.data;

namespace phoenix
{
    /// Orders and compares PhoenixLeagues values by their number.
    public sealed class PhoenixLeaguesComparer : EnumComparer<PhoenixLeagues>
    {
        /// <summary>
        /// The class adds no fields, so one shared instance serves every caller.
        /// </summary>
        public static readonly PhoenixLeaguesComparer Default = new PhoenixLeaguesComparer();
    }
}
