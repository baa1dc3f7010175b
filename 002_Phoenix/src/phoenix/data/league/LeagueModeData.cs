using solnerex.core.data.composition;

namespace phoenix.data.league
{
    /// The league mode (constructed, draft...) that a league display is about.
    public sealed class LeagueModeData : DataComponent
    {
        /// <summary>
        /// The mode is set only here and cannot change later.
        /// </summary>
        public LeagueModeData(PhoenixLeagues mode)
        {
            Mode = mode;
        }

        public PhoenixLeagues Mode
        {
            get; private set;
        }
    }
}
