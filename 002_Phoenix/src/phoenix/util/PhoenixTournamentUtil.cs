/*
 * Static helpers for async tournaments. They map a tournament state to the time its current phase
 * expires, order two tournaments, and check whether a run's prize table has an entry covering the
 * player's win count. The sort reads participation and state from the tournaments provider and the
 * server time from the session. It gets both through Finder.FindOrThrow on every comparison.
 */
using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using System.Linq;

namespace phoenix.util
{
    public static class PhoenixTournamentUtil
    {
        public static WargTime? GetNextTournamentExpiration(States tournamentState, AsyncTournamentDefinition tournament)
        {
            WargTime? nextExpirationTime = null;
            // ENDED gives null. PENDING, and any state not named here, fall to PreviewTime.
            switch (tournamentState)
            {
                case States.ENDED:
                    nextExpirationTime = null;
                    break;
                case States.DISAPPEARING:
                    nextExpirationTime = tournament.DisappearTime;
                    break;
                case States.RESOLUTION:
                    nextExpirationTime = tournament.ResolutionTime;
                    break;
                case States.RUNOPEN:
                    nextExpirationTime = tournament.EntryClosingTime;
                    break;
                case States.ACTIVE:
                    nextExpirationTime = tournament.StartTime;
                    break;
                default:
                    nextExpirationTime = tournament.PreviewTime;
                    break;
            }
            return nextExpirationTime;
        }

        public static int TournamentSort(AsyncTournamentDefinition x, AsyncTournamentDefinition y)
        {
            AsyncTournamentsProvider dailyTournamentModel = Finder.FindOrThrow<AsyncTournamentsProvider>();
            bool dtParticipating = dailyTournamentModel.IsParticipating(x.ID);
            bool dtParticipating2 = dailyTournamentModel.IsParticipating(y.ID);
            // The arguments are swapped so that participating tournaments come first. A
            // participating x against a non-participating y gives false.CompareTo(true), which is
            // -1.
            int compare = dtParticipating2.CompareTo(dtParticipating);

            if (compare == 0)
            {
                int state1Val = getStateForSort(dailyTournamentModel.GetTournamentState(x.ID));
                int state2Val = getStateForSort(dailyTournamentModel.GetTournamentState(y.ID));
                // Lower ranks sort first: RUNOPEN, then RESOLUTION, then PENDING and ACTIVE, then
                // DISAPPEARING and ENDED.
                compare = state1Val.CompareTo(state2Val);

                if (compare == 0)
                {
                    SessionProvider sessionModel = Finder.FindOrThrow<SessionProvider>();
                    var expiresInSeconds = x.EntryClosingTime - sessionModel.Session.ServerTimeNow();
                    var expiresInSeconds2 = y.EntryClosingTime - sessionModel.Session.ServerTimeNow();
                    // Remaining ties are ordered by time left until entry closes, soonest first.
                    compare = expiresInSeconds.CompareTo(expiresInSeconds2);
                }
            }
            return compare;
        }

        private static int getStateForSort(States state)
        {
            switch (state)
            {
                // Most important
                case States.RUNOPEN:
                    return 0;
                case States.RESOLUTION:
                    return 1;
                case States.PENDING:
                case States.ACTIVE:
                    return 2;
                case States.DISAPPEARING:
                case States.ENDED:
                    return 3;
                default:
                    // An unrecognised state is logged and ranked -1, which places it ahead of
                    // every known state.
                    Debug.LogErrorFormat("Unable to parse state for tournament sorting: {0}!", state);
                    return -1;
            }
        }

        public static bool AreRunPrizesAvailable(AsyncTournamentDefinition tournament, AsyncTournamentProgress progress)
        {
            bool availablePrizesFound = false;
            AsyncTournamentPrize[] prizes = tournament.Run.PrizeTable;
            // A progress with no entry ID counts as not entered, and then no prizes are reported.
            bool hasEntered = progress != null && progress.EntryID != null;

            if (prizes != null && prizes.Length > 0 && hasEntered)
            {
                int wins = progress.Wins;
                // A prize covers wins from Start to End inclusive, and an End of -1 means no upper
                // bound. With 5 wins, ranges 3 to 5 and 4 to -1 match, but 6 to 8 does not.
                availablePrizesFound = prizes.Any(
                        a => a.Start <= wins && (a.End >= wins || a.End == -1));
            }

            return availablePrizesFound;
        }
    }
}
