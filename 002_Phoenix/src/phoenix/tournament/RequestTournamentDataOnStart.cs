/*
 * Builds, once at Start, a sorted snapshot of the active async tournaments and, when
 * getRunCountDataOnInitialize is set in the inspector, a lookup of the player's run count per
 * tournament. Start runs as a coroutine, so Initialized only turns true after every run-count
 * request has finished; readers of SortedTournaments and RunsCountLookup should wait for it.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.asynctournament;
using phoenix.util;
using UnityEngine;

namespace phoenix.tournament
{
    public class RequestTournamentDataOnStart : MonoBehaviour
    {
        private AsyncTournamentsProvider asyncTournamentsProvider;

        [SerializeField]
        private bool getRunCountDataOnInitialize;

        public readonly List<AsyncTournamentDefinition> SortedTournaments = new List<AsyncTournamentDefinition>();
        public readonly Dictionary<solnerex.core.tournament.TournamentID, int> RunsCountLookup = new Dictionary<solnerex.core.tournament.TournamentID, int>();

        public bool Initialized
        {
            get;
            private set;
        }

        private IEnumerator Start()
        {
            initializeSortedTournaments();
            if (getRunCountDataOnInitialize)
            {
                yield return createRunsCountLookup();
            }
            Initialized = true;
        }

        private void initializeSortedTournaments()
        {
            asyncTournamentsProvider = Finder.FindOrThrow<AsyncTournamentsProvider>();
            SortedTournaments.Clear();
            SortedTournaments.AddRange(asyncTournamentsProvider.ActiveTournaments);
            SortedTournaments.Sort(PhoenixTournamentUtil.TournamentSort);
        }

        /// <summary>
        /// Requests run counts one tournament at a time, polling each command every frame until it
        /// reports Initialized, so the total wait grows with the number of tournaments; entries are
        /// keyed by tournament ID and added in sorted order.
        /// </summary>
        private IEnumerator createRunsCountLookup()
        {
            RunsCountLookup.Clear();
            foreach (var tournament in SortedTournaments)
            {
                AsyncTournamentLoadNumberOfPlayerRuns getRunsCommand = new AsyncTournamentLoadNumberOfPlayerRuns(tournament.ID);
                getRunsCommand.Request();
                while (!getRunsCommand.Initialized)
                {
                    yield return null;
                }
                RunsCountLookup.Add(tournament.ID, getRunsCommand.Runs);
            }
        }
    }
}
