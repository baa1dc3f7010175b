/*
 * Holds one player's league standing for match logic. It is built in one of two ways: from the
 * player's attributes that record the last completed season in Ranked or Draft games, or directly
 * from a given tier, league info and league. Reset zeroes the scores and returns the tier to
 * LeagueTier.Default. Clone passes the current Tier, Status and League to the second constructor.
 */
using solnerex.core.data.composition;
using solnerex.core.match;
using phoenix.attributes;
using phoenix.data.league.messages;
using phoenix.enums;

namespace phoenix.data.league
{
    /// <summary>
    /// Data struct containing all the data necessary for the game logic of league progress
    /// </summary>
    public sealed class LeagueStatusData : DataComponent
    {
        /// <summary>
        /// For any game mode other than Ranked or Draft, Tier stays LeagueTier.Default and League
        /// keeps its enum default, while Status is a fresh LeagueInfo.
        /// </summary>
        public LeagueStatusData(EntityComponent player, GameModes gameType)
        {
            Status = new LeagueInfo();

            int legendPosition = 0;
            int seasonTier = 0;
            string league = string.Empty;
            bool valid = false;

            Tier = LeagueTier.Default;
            if(gameType == GameModes.Ranked)
            {
                legendPosition = player.GetAttribute(PhoenixAttributes.ConstructedLastLeagueSeasonPosition).Value.Value;
                seasonTier = player.GetAttribute(PhoenixAttributes.ConstructedLastLeagueSeasonTier).Value.Value;
                league = player.GetAttribute(PhoenixAttributes.ConstructedLastLeagueSeasonLeague).Value;
                // Validity is judged on the stored league name before the tier number is appended
                // below. An empty name therefore still leaves Tier at Default, even though league
                // then becomes a non-empty string.
                valid = !CollectionUtil.IsEmpty(league);
                // Only the Ranked name gets the tier number appended, so a league of "Gold" with
                // tier 3 becomes "Gold3". Draft uses the stored name unchanged.
                league = league + seasonTier.ToString();
                League = PhoenixLeagues.Constructed;
            }
            else if(gameType == GameModes.Draft)
            {
                legendPosition = player.GetAttribute(PhoenixAttributes.DraftLastLeagueSeasonPosition).Value.Value;
                seasonTier = player.GetAttribute(PhoenixAttributes.DraftLastLeagueSeasonTier).Value.Value;
                league = player.GetAttribute(PhoenixAttributes.DraftLastLeagueSeasonLeague).Value;
                valid = !CollectionUtil.IsEmpty(league);
                League = PhoenixLeagues.Draft;
            }

            //If this is populated, the player completed a season
            if (valid)
            {
                // The tier is built from the same (name, position) pair shape that LeagueProvider
                // passes to LeagueTiers, here using the last season's final position.
                Tier = new LeagueTier(new System.Tuple<string, int>(league, legendPosition));
            }
        }

        public LeagueStatusData(LeagueTier tier, LeagueInfo status, PhoenixLeagues league)
        {
            Status = status;
            Tier = tier;
            League = league;
        }

        public LeagueInfo Status
        {
            get; private set;
        }

        public LeagueTier Tier
        {
            get; private set;
        }

        public PhoenixLeagues League
        {
            get; private set;
        }

        /// <summary>
        /// Status is changed in place, so any clone sharing this LeagueInfo object also sees the
        /// zeroed scores.
        /// </summary>
        public void Reset()
        {
            Status.NewScore = Status.PreviousScore = 0.0f;
            Tier = LeagueTier.Default;
        }

        public override string ToString()
        {
            // Tier.Score is printed under the Rank label, and Tier.Name fills both the header and
            // the first League label.
            string stringscore = Tier.Score.ToString();

            return string.Format("LeagueStatusData ({0})- " +
                              "\r\n    League:{1}" +
                              "\r\n    NewScore:{2}" +
                              "\r\n    Rank:{3}" +
                              "\n   League:{4}",
                              Tier.Name,
                              Tier.Name,
                              Status.NewScore,
                              stringscore,
                              Tier.League);
        }

        public override DataComponent Clone()
        {
            return new LeagueStatusData(Tier, Status, League);
        }
    }
}
