/*
 * Holds two views of a tournament's standings, both set only by the constructor. One is the top
 * players array. The other is a map of standings around the player, kept as a SortedDictionary so
 * readers see ascending keys.
 */
namespace phoenix.tournament.data
{
    using System.Collections.Generic;
    using solnerex.core.asynctournament;
    using solnerex.core.data.composition;

    /// <summary>
    /// DataComponent to expose standings data for a tournament.
    /// </summary>
    public class TournamentStandingsData : DataComponent
    {
        /// <summary>
        /// Both arguments default to null. InstantiateTournamentStandingsList reads both without
        /// null checks.
        /// </summary>
        public TournamentStandingsData(AsyncTournamentStanding[] standingsTopPlayers = default(AsyncTournamentStanding[]), SortedDictionary<int, AsyncTournamentStanding> standingsSurroundingPlayers = default(SortedDictionary<int, AsyncTournamentStanding>))
        {
            StandingsTopPlayers = standingsTopPlayers;
            StandingsSurroundingPlayers = standingsSurroundingPlayers;
        }

        public AsyncTournamentStanding[] StandingsTopPlayers { get; private set; }
        public SortedDictionary<int, AsyncTournamentStanding> StandingsSurroundingPlayers { get; private set; }
    }
}
