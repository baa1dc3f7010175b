using System;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix.data.league.messages
{
    /// The server's notice that a league season ended and the player's rank was reset; comes as a notification's payload.
    [SolnerexJsonMessage(false)]
    public class LeagueSeasonReset : NetworkMessageEvent
    {
        [JsonName("league")]
        public string LeagueName;
        [JsonName("leagueInfo")]
        public LeagueInfo LeagueInfo;

        public PhoenixLeagues GetLeague()
        {
            // Throws when LeagueName is null or names no PhoenixLeagues member; matching is
            // case-sensitive.
            return (PhoenixLeagues)Enum.Parse(typeof(PhoenixLeagues), LeagueName);
        }
    }
}
