/*
 * Shows or hides the tournament preview object according to the state of the tournament it
 * previews. On start it finds the tournaments provider and runs a coroutine that waits for that
 * provider to initialize. If any tournament is active, the coroutine then hands the preview
 * provider to the required buy-in component, sets up the MOTD tournament and waits for that
 * component to report initialized. It then calls dirtyUpdate once; later calls of dirtyUpdate
 * repeat the same check.
 */
using System.Collections;
using solnerex.core;
using phoenix.tournament.data;
using UnityEngine;
using solnerex.core.switchboard;
using solnerex.core.asynctournament;

namespace phoenix.tournament
{
    /// <summary>
    /// The property below calls GetComponent on every access, so this component must sit on the
    /// same GameObject.
    /// </summary>
    [RequireComponent(typeof(UpdateTournamentBuyInDataFromSelected))]
    class MOTDTournamentPreviewer : FeatureBehaviour
    {
        [SerializeField] private SubscriptionProvider tournamentPreviewProvider;

        private AsyncTournamentsProvider asyncTournamentsProvider;
        public UpdateTournamentBuyInDataFromSelected UpdateTournamentBuyInDataFromSelected
        {
            get
            {
                return GetComponent<UpdateTournamentBuyInDataFromSelected>();
            }
        }
        protected override void start()
        {
            base.start();
            // Throws if no provider exists; the coroutine and dirtyUpdate both read this field.
            Finder.FindOrThrow<AsyncTournamentsProvider>(out asyncTournamentsProvider);

            StartCoroutine(WaitThenInitializeTournamentBuyInData());
        }
        protected override void dirtyUpdate()
        {
            // Before setup finishes, while Bulwarked, or with no active tournaments, the preview
            // stays hidden; the tournament ID comes from the preview provider's data.
            if (UpdateTournamentBuyInDataFromSelected.Initialized && !Bulwarked && asyncTournamentsProvider.ActiveTournaments.Count > 0)
            {
                var tournamentState = asyncTournamentsProvider.GetTournamentState(tournamentPreviewProvider.Data.GetOne<TournamentIDData>().ID);

                //Turn the viewer on if the tournament hasn't started or is ongoing
                if (tournamentState == States.NotStarted || tournamentState == States.Active)
                {
                    tournamentPreviewProvider.gameObject.SetActive(true);
                }
                //Make sure to hide it otherwise
                else
                {
                    tournamentPreviewProvider.gameObject.SetActive(false);
                }
            }
            else
            {
                tournamentPreviewProvider.gameObject.SetActive(false);
            }
        }

        IEnumerator WaitThenInitializeTournamentBuyInData()
        {
            //Wait and get tournament information
            while (!asyncTournamentsProvider.Initialized)
            {
                yield return null;
            }
            if (asyncTournamentsProvider.ActiveTournaments.Count > 0)
            {
                UpdateTournamentBuyInDataFromSelected.Initialize(tournamentPreviewProvider);
                UpdateTournamentBuyInDataFromSelected.SetupMOTDTournament();
                
                //Wait for tournament static states to be set (such as name, run attempts, etc)
                while (!UpdateTournamentBuyInDataFromSelected.Initialized)
                {
                    yield return null;
                }
            }

            // Runs even when no tournament is active, so the else branch hides the preview.
            dirtyUpdate();
        }
    }
}
