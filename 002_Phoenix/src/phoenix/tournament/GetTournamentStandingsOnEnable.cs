/*
 * Fetches leaderboard standings for the tournament ID in its model and publishes them to a
 * separate provider. When the model changes while the object is active, or when the object is
 * enabled and already has a model, it restarts a coroutine. That coroutine runs the
 * surrounding-player standings command and then the top-standings command. It then writes a single
 * TournamentStandingsData, built from both results, into leaderboardProvider.Data.
 */
namespace phoenix.tournament
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    using solnerex.core.asynctournament;
    using solnerex.core.commands;
    using solnerex.core.data.composition;
    using phoenix.tournament.command;
    using phoenix.tournament.data;

    /// <summary>
    /// Responsible for doing a leaderboard command and disabling the browser component. Works best with the linked list Subscriber on. Place on prefab.
    /// </summary>
    public class GetTournamentStandingsOnEnable : Subscriber<TournamentIDData>
    {
        [SerializeField]
        private SubscriptionProvider leaderboardProvider;

        [Tooltip("Maximum number of standings from top ranked list to get from server")]
        [SerializeField]
        private int topRankedCountToGet = 20;

        [Tooltip("Maximum number of standings above player's rank to get from server")]
        [SerializeField]
        private int playerAndSurroundingTopToGet = 5;

        [Tooltip("Maximum number of standings below player's rank to get from server")]
        [SerializeField]
        private int playerAndSurroundingBelowToGet = 5;

        protected override void onEnable()
        {
            // A model that arrived while the object was inactive is ignored by modelChanged, so
            // enabling the object replays it here.
            if (model != null)
            {
                modelChanged();
            }
        }

        protected override void modelChanged()
        {
            // Coroutines cannot run on an inactive object, so a change made while inactive waits
            // for onEnable.
            if (gameObject.activeInHierarchy)
            {
                // Stopping the earlier coroutine first means a fetch started for a previous model
                // can never overwrite leaderboardProvider.Data after a newer one.
                this.StopAllCoroutines();
                this.StartCoroutine(getStandings());
            }
        }

        private IEnumerator getStandings()
        {
            // Each serialized count is reduced by one before it is sent. With the defaults, 5
            // above and 5 below are sent as 4 and 4.
            GetPlayerRankAndSurroundingStandingsCommand commandPlayerAndSurroundingStandings =
                new GetPlayerRankAndSurroundingStandingsCommand(
                    model.ID,
                    playerAndSurroundingTopToGet - 1,
                    playerAndSurroundingBelowToGet - 1);

            // The coroutine resumes only when the command's yield instruction finishes, so the two
            // commands run one after the other.
            yield return CommandUtil.Execute(commandPlayerAndSurroundingStandings);

            GetTopStandingsForTournamentCommand commandTopStandings =
                new GetTopStandingsForTournamentCommand(
                    model.ID,
                    topRankedCountToGet - 1);

            yield return CommandUtil.Execute(commandTopStandings);

            // StandingMap is copied into a SortedDictionary so that readers enumerate the
            // surrounding standings in ascending key order.
            leaderboardProvider.Data = new DataComposition()                        
                    {
                        new TournamentStandingsData(
                            commandTopStandings.TournamentStandings.Standings,
                            new SortedDictionary<int, AsyncTournamentStanding>(commandPlayerAndSurroundingStandings.TournamentStandings.StandingMap))
                    };
        }
    }
}
