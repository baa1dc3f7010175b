/*
 * Wraps one match history item as a data component and exposes the opponent, mode, outcome and
 * opponent type used by the renderers.
 */
using System;
using solnerex.core.data.composition;
using solnerex.core.localization;
using phoenix.profile.messages.incoming;

namespace phoenix.profile.data
{
    class MatchHistoryData : DataComponent
    {
        private readonly MatchHistoryItem item;
        public MatchHistoryData(MatchHistoryItem item) { this.item = item; }
        public LocalizedString OpponentName { get { return item.Opponent; } }
        /// <summary>
        /// Only an outcome of exactly "Win" counts; the comparison is ordinal, so "win" is a loss.
        /// </summary>
        public bool Victorious { get { return item.Outcome == "Win"; } }
        public LocalizedString MatchType { get { return item.MatchType; } }
        public bool IsAIOpponent { get { return item.IsAIOpponent; } }


        /// <summary>
        /// Debug text that shows localization keys rather than translated strings.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "[{0}: Opponent: {1} Type: {2} Win: {3}]",
                GetType().Name,
                OpponentName.Key,
                MatchType.Key,
                Victorious);
        }
    }
}
