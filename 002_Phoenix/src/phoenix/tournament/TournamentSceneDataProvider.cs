/*
 * Loads everything the tournament detail scene displays and publishes it as one DataComposition on
 * the SubscriptionProvider of this object. Start reads the tournament ID from a TournamentContext
 * and shows a loading spinner prompt. It then waits, in order, for top standings, standings around
 * the player, the game history (through a listener that removes itself after one response) and the
 * player's run count. After that it builds the composition, sets the background image, fires the
 * background intro trigger and stops the spinner. A missing context or tournament definition logs
 * an error and ends Start before any request or spinner.
 */
namespace phoenix.tournament
{
    using System.Collections;
    using System.Collections.Generic;
    using solnerex.core;
    using solnerex.core.asynctournament;
    using solnerex.core.asynctournament.commands;
    using solnerex.core.asynctournament.messages;
    using solnerex.core.commands;
    using solnerex.core.data.composition;
    using solnerex.core.deck;
    using solnerex.core.session;
    using phoenix.command;
    using phoenix.data.basic;
    using phoenix.data.context;
    using phoenix.tournament.data;
    using phoenix.tournament.subscribers;
    using phoenix.tournament.command;
    using phoenix.UI.prompt;
    using phoenix.UI.prompt.commands;
    using phoenix.util;
    using UnityEngine;

    /// <summary>
    /// A simple command and data getting system for the Tournament scene (where you detail a tournament you're in or considering).
    /// </summary>
    [RequireComponent(typeof(SubscriptionProvider))]
    public class TournamentSceneDataProvider : MonoBehaviour
    {
        [SerializeField]
        private SubscriptionProvider backgroundProvider = null;

        [Tooltip("Maximum number of standings from top ranked list to get from server")]
        [SerializeField]
        private int leaderboardStandingsCountToGet = 20;

        [Tooltip("Maximum number of standings above player's rank to get from server")]
        [SerializeField]
        private int leaderboardSurroundingStandingsTopToGet = 5;

        [Tooltip("Maximum number of standings below player's rank to get from server")]
        [SerializeField]
        private int leaderboardSurroundingStandingsBelowToGet = 5;

        private AsyncTournamentsProvider asyncTournamentsProvider = null;

        private SessionProvider session = null;

        private AsyncTournamentGameHistoryList gameHistoryList;

        [SerializeField]
        private Animator backgroundAnimator = null;

        [SerializeField]
        private string backgroundAnimatorIntroTrigger = "Open";

        private IEnumerator Start()
        {
            // These are kept in fields because handleGameHistoryList also needs the session.
            Finder.FindOrThrow(out asyncTournamentsProvider);
            Finder.FindOrThrow(out session);

            TournamentContext context =
                ContextObjectUtil.GetContextObjectByComponent<TournamentContext>("TournamentContext");
            // Without a context there is no tournament ID. Start therefore ends here and publishes
            // nothing.
            if (context == null)
            {
                Debug.LogError("Arrived on Tournaments scene without the appropriate context.");
                yield break;
            }

            AsyncTournamentDefinition currentTournamentDef =
                Finder.FindOrThrow<AsyncTournamentsProvider>().GetTournamentDefinition(context.TournamentID);

            if (currentTournamentDef == null)
            {
                Debug.LogErrorFormat(
                    "Arrived on Tournaments scene, but can't find a tournament definition for {0}",
                    context.TournamentID);
                yield break;
            }

            // The spinner is stopped only on the last line of Start, so it stays visible through
            // every wait below.
            Spinner loadingSpinner = new Spinner(null);

            CommandUtil.Execute(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, loadingSpinner));

            // Only the top count is reduced by one (the default 20 is sent as 19). The surrounding
            // counts further down are sent unchanged.
            GetTopStandingsForTournamentCommand commandTopStandings =
                new GetTopStandingsForTournamentCommand(
                    currentTournamentDef.ID,
                    leaderboardStandingsCountToGet - 1);

            yield return CommandUtil.Execute(commandTopStandings);

            // This rank comes from the top-standings response and feeds both TournamentRankData
            // and TournamentLeaderboardData.
            int currentPlayerRank = commandTopStandings.TournamentStandings.PlayerRank;

            GetPlayerRankAndSurroundingStandingsCommand commandPlayerAndSurroundingStandings =
                new GetPlayerRankAndSurroundingStandingsCommand(
                    currentTournamentDef.ID,
                    leaderboardSurroundingStandingsTopToGet,
                    leaderboardSurroundingStandingsBelowToGet);

            yield return CommandUtil.Execute(commandPlayerAndSurroundingStandings);

            //get tournament progress
            AsyncTournamentProgress tournamentProgress =
                asyncTournamentsProvider.GetTournamentProgress(
                    currentTournamentDef.ID);

            bool playerIsParticipating = asyncTournamentsProvider.IsParticipating(currentTournamentDef.ID);

            //get current tournament's game history response
            session.AddListener<AsyncTournamentGameHistoryList>(handleGameHistoryList);
            // The request is written only after handleGameHistoryList has been registered, so the
            // response cannot arrive unobserved. tournamentProgress.EntryID requires progress to
            // exist for this tournament.
            session.Write(new GetAsyncTournamentGameHistory(currentTournamentDef.ID, tournamentProgress.EntryID));

            while (gameHistoryList == null) yield return null;

            // Execution reaches this point only after handleGameHistoryList has set
            // gameHistoryList. That wait polls once per frame and has no timeout.
            AsyncTournamentLoadNumberOfPlayerRuns numberOfPlayerRunsCommand =
                new AsyncTournamentLoadNumberOfPlayerRuns(currentTournamentDef.ID);
            // Request starts the load. The loop that follows polls Initialized once per frame
            // until Runs can be read.
            numberOfPlayerRunsCommand.Request();

            while (numberOfPlayerRunsCommand.Initialized == false) yield return null;

            bool currentRunComplete = asyncTournamentsProvider.TournamentRunIsComplete(currentTournamentDef.ID);
            bool runPrizesAvailable = PhoenixTournamentUtil.AreRunPrizesAvailable(currentTournamentDef, tournamentProgress);

            // DisplayTournamentProgressInfo reads TournamentRunData as a sibling of
            // TournamentProgressData, so both must stay in this one composition.
            DataComposition currentTournamentData = new DataComposition()
            {
                new BasicName(currentTournamentDef.Title.DisplayText),
                new BasicDescription(currentTournamentDef.Description.DisplayText),
                new BasicImage(currentTournamentDef.Img),

                // End-of-tournament reward articulation.
                new TournamentRunData(currentTournamentDef, numberOfPlayerRunsCommand.Runs, currentRunComplete),
                new TournamentProgressData(tournamentProgress, playerIsParticipating, runPrizesAvailable),
                new TournamentRankData(currentPlayerRank),
                new TournamentPrizeTableData(currentTournamentDef),
                new TournamentLeaderboardData(currentTournamentDef, currentPlayerRank, asyncTournamentsProvider.HasClaimedLeaderboardRewards(currentTournamentDef.ID)),

                new TournamentStandingsData(
                    commandTopStandings.TournamentStandings.Standings,
                    new SortedDictionary<int, AsyncTournamentStanding>(commandPlayerAndSurroundingStandings.TournamentStandings.StandingMap)),

                new TournamentIDData(currentTournamentDef),

                new TournamentGameHistoryData(gameHistoryList),

                new TournamentTimeData(currentTournamentDef),
            };

            // The background provider gets its own composition rather than nesting the tournament data.
            if(backgroundProvider != null)
                backgroundProvider.Data = new DataComposition() { new BasicImage(currentTournamentDef.Background) };

            // The data is published only after every wait has finished, so subscribers receive one
            // complete composition rather than partial updates.
            GetComponent<SubscriptionProvider>().Data = currentTournamentData;

            // The intro animation starts only after the scene data has been published.
            backgroundAnimator.SetTrigger(backgroundAnimatorIntroTrigger);

            loadingSpinner.Stop();
        }

        /// <summary>
        /// Handles the game history list.
        /// </summary>
        /// <param name="response">The response from the server.</param>
        private void handleGameHistoryList(AsyncTournamentGameHistoryList response)
        {
            // Removing the listener on the first response means later history messages cannot
            // replace gameHistoryList. Setting the field also releases the wait in Start.
            session.RemoveListener<AsyncTournamentGameHistoryList>(handleGameHistoryList);
            gameHistoryList = response;
        }
    }
}
