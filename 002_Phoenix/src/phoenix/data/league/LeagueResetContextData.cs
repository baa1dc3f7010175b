/*
 * Polls each frame until it can fill in the season reset being presented. It reads the reset
 * message from the PresentLeagueResetToPlayer context object and waits for the LeagueProvider to
 * be found and initialized. Then it resolves the league, tier, tier number and localized league
 * name. Initialized means polling is over, and HaveContext tells whether the values were filled.
 */
using solnerex.core;
using phoenix.command;
using phoenix.data.context;
using phoenix.data.league.messages;
using UnityEngine;

namespace phoenix.data.league
{
    /// The league scene's view of a season reset being shown (PresentLeagueResetToPlayer's context): the league reset and the tier it was reset to.
    public class LeagueResetContextData : MonoBehaviour
    {
        public bool Initialized { get; private set; }

        public bool HaveContext { get; private set; }

        public LeagueTier Tier { get; private set; }

        public string TierNumber { get; private set; }

        public PhoenixLeagues LeagueType { get; private set; }

        public string LeagueTypeName { get; private set; }

        void Update()
        {
            if (Initialized) return;
            var context = ContextObjectUtil.GetContextObject(PresentLeagueResetToPlayer.ContextName);
            LeageResetRankContext reset = context == null ? null : context.TryGetOne<LeageResetRankContext>();
            // With no context, message or league info, polling ends at once and HaveContext stays
            // false.
            if (reset == null || reset.ResetMessage == null || reset.ResetMessage.LeagueInfo == null)
            {
                Initialized = true;
                return;
            }
            LeagueProvider leagues;
            // Until league data is ready, return without setting Initialized so the next frame
            // tries again.
            if (!Finder.TryFind(out leagues) || !leagues.Initialized) return;

            LeagueSeasonReset message = reset.ResetMessage;
            LeagueType = message.GetLeague();
            Tier = leagues.GetTiers(LeagueType).TierForLeagueInfo(message.LeagueInfo);
            TierNumber = Tier.Tier > 0 ? Tier.Tier.ToString() : string.Empty;
            LeagueTypeName = L.LT("phoenix.leagues." + LeagueType);
            HaveContext = true;
            Initialized = true;
        }
    }
}
