/*
 * Network notification carrying one league's updated info for the player. It can turn its league
 * name into a PhoenixLeagues value, and it can resolve the current tier using the tier tables held
 * by LeagueProvider.
 */
using solnerex.core.data.JSON;
using phoenix.enums;
using solnerex.core;
using solnerex.core.match;
using JsonFx.Json;
using System;
using phoenix.data;

namespace phoenix.data.league.messages
{
    [SolnerexJsonMessage(false)]
    public class LeagueRank : NetworkNotificationMessage
    {
        [JsonName("gameIDOption")]
        public GameID GameIDOption;
        [JsonName("league")]
        public string LeagueName;
        [JsonName("leagueInfo")]
        public LeagueInfo LeagueInfo;

        public PhoenixLeagues GetLeague()
        {
            // Enum.Parse throws if LeagueName is not the name of a PhoenixLeagues member.
            return (PhoenixLeagues)Enum.Parse(typeof(PhoenixLeagues), LeagueName);
        }

        public LeagueTier CurrentTier()
        {
            LeagueTier tier;
            var provider = Finder.FindOrThrow<LeagueProvider>();
            // The same name is parsed as a GameModes value, so a name missing from GameModes
            // throws. Any mode other than Draft, Gauntlet or Forge falls back to the Constructed
            // tiers. The tier tables are set only after LeagueProvider has handled a LeagueRanks
            // message.
            var mode = (GameModes)Enum.Parse(typeof(GameModes), LeagueName);
            switch (mode)
            {
                case GameModes.Draft:
                    tier = provider.DraftTiers.TierForLeagueInfo(LeagueInfo);
                    break;
                case GameModes.Gauntlet:
                    tier = provider.GauntletTiers.TierForLeagueInfo(LeagueInfo);
                    break;
                case GameModes.Forge:
                    tier = provider.ForgeTiers.TierForLeagueInfo(LeagueInfo);
                    break;
                default:
                    tier = provider.ConstructedTiers.TierForLeagueInfo(LeagueInfo);
                    break;
            }
            return tier;
        }

        public override string ToString()
        {
            return string.Format("[LeagueRank: LeagueName = {0}, LeagueInfo = {1}]", LeagueName, LeagueInfo);
        }
    }
}
