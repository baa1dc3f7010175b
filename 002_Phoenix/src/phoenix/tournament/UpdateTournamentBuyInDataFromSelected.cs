/*
 * Drives the tournament buy-in page. It tracks which tournament in the sorted list is shown, and
 * for that tournament gathers progress, participation, run counts and the player's leaderboard
 * rank into a fresh data composition for the page's subscribers. Initialize must be called first:
 * it finds the providers and may preselect the tournament named in the TournamentContext. Setting
 * CurrentlyDisplayedTournamentIndex or calling Initialize starts updateData, which waits for the
 * tournament data and for any running update before rebuilding.
 */
using System.Collections;

using UnityEngine;

using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.data.composition;
using solnerex.core.tournament;

using phoenix.command;
using phoenix.data.basic;
using phoenix.data.context;

using phoenix.tournament.command;
using solnerex.core.commands;
using phoenix.tournament.data;
using phoenix.tournament.subscribers;

using phoenix.util;

namespace phoenix.tournament {
	public class UpdateTournamentBuyInDataFromSelected : MonoBehaviour {

		[SerializeField]
		Animator tournamentPageAnimator;

		[SerializeField]
		RectTransform tournamentBuyInDialogBody;

		RequestTournamentDataOnStart requestTournamentDataOnStart;
		SubscriptionProvider tournamentDataProvider;
		AsyncTournamentsProvider asyncTournamentsProvider;

		int currentlyDisplayedTournamentIndex;

		const string ANIMATOR_ON = "On";
		const string ANIMATOR_PAGE_LEFT = "PageLeft";
		const string ANIMATOR_PAGE_RIGHT = "PageRight";

		bool initialized;
		public bool Initialized { get { return initialized; } }

		/// <summary>
		/// Set while updateData is building data, so other update coroutines wait their turn.
		/// </summary>
		bool updatingData;

		public int CurrentlyDisplayedTournamentIndex {
			get {	
				return currentlyDisplayedTournamentIndex;
			}
			// Clamps to the list bounds and refreshes only on a change: with five tournaments, 7
			// becomes 4 and -2 becomes 0. Relies on Initialize having found the tournament list.
			set {
				if (currentlyDisplayedTournamentIndex != value) {
					if (value <= 0) {
						currentlyDisplayedTournamentIndex = 0;
					} else if (value >= requestTournamentDataOnStart.SortedTournaments.Count - 1) {
						currentlyDisplayedTournamentIndex = requestTournamentDataOnStart.SortedTournaments.Count - 1;
					} else {
						currentlyDisplayedTournamentIndex = value;
					}
					StartCoroutine(updateData());
				}
			}
		}

		/// <summary>
		/// True while either paging bool is set on the animator; false when no animator is
		/// assigned.
		/// </summary>
		public bool IsPaging() {
			if (tournamentPageAnimator == null) {
				return false;
			}
			return tournamentPageAnimator.GetBool(ANIMATOR_PAGE_RIGHT) || tournamentPageAnimator.GetBool(ANIMATOR_PAGE_LEFT);

		}

		public bool CanPageRight() {
			if(asyncTournamentsProvider == null) {
				return false;
			}
			return asyncTournamentsProvider.ActiveTournaments.Count > CurrentlyDisplayedTournamentIndex + 1;
		}

		public bool CanPageLeft() {
			if(asyncTournamentsProvider == null) {
				return false;
			}
			return CurrentlyDisplayedTournamentIndex > 0;
		}
			
		public void Initialize(SubscriptionProvider tournamentDataProvider) {
			this.tournamentDataProvider = tournamentDataProvider;

			asyncTournamentsProvider = solnerex.core.Finder.FindOrThrow<AsyncTournamentsProvider>();

			solnerex.core.Finder.FindOrThrow<RequestTournamentDataOnStart>(out requestTournamentDataOnStart);

			DataComposition dataComposition = ContextObjectUtil.GetContextObject("TournamentContext");

			// If a TournamentContext exists, its tournament is selected; when nothing matches, the
			// index is left unchanged.
			if (dataComposition != null) {
				TournamentID selectTourneyID = dataComposition.GetOne<TournamentContext> ().TournamentID;

				for (int i = 0; i < requestTournamentDataOnStart.SortedTournaments.Count; i++) {
					if (requestTournamentDataOnStart.SortedTournaments [i].ID == selectTourneyID) {
						CurrentlyDisplayedTournamentIndex = i;
						break;
					}
				}
			}
			// Refreshes even when the index did not change, because the setter only starts an
			// update on a change.
			StartCoroutine(updateData());
		}

		/// <summary>
		/// Selects the first tournament in sorted order that is active or upcoming; if there is
		/// none, the index stays where it is.
		/// </summary>
		public void SetupMOTDTournament() {
			for (int i = 0; i < requestTournamentDataOnStart.SortedTournaments.Count; i++) {
				States state = asyncTournamentsProvider.GetTournamentState(requestTournamentDataOnStart.SortedTournaments[i].ID);
				if (state == States.Active || state == States.Upcoming) {
					CurrentlyDisplayedTournamentIndex = i;
					break;
				}
			}
		}

		IEnumerator updateData() {
			// Checks every frame until the tournament data is ready and no other update is
			// running.
			while (!requestTournamentDataOnStart.Initialized || updatingData) {
				yield return null;
			}
			// With an empty tournament list nothing is built, and initialized stays false.
			if(!updatingData && requestTournamentDataOnStart.SortedTournaments.Count > 0 ) {
				updatingData = true;

				AsyncTournamentDefinition selectedTournament = requestTournamentDataOnStart.SortedTournaments[CurrentlyDisplayedTournamentIndex];

				AsyncTournamentProgress tournamentProgress = asyncTournamentsProvider.GetTournamentProgress(selectedTournament.ID);

				bool isParticipating = asyncTournamentsProvider.IsParticipating(selectedTournament.ID);

				int runsCount = requestTournamentDataOnStart.RunsCountLookup.ContainsKey(selectedTournament.ID) ? requestTournamentDataOnStart.RunsCountLookup[selectedTournament.ID] : 0;

				bool currentRunComplete = asyncTournamentsProvider.TournamentRunIsComplete(selectedTournament.ID);

				int playerRank = -1;

				GetTopStandingsForTournamentCommand getTopStandingsCommand = new GetTopStandingsForTournamentCommand(selectedTournament.ID, 0);
				// The update pauses here for the standings request, and updatingData keeps other
				// queued updates waiting in the meantime.
				yield return CommandUtil.Execute(getTopStandingsCommand);

				// Rank is -1 when the standings hold no entry for the player.
				playerRank = getTopStandingsCommand.TournamentStandings.PlayerStanding != null ? getTopStandingsCommand.TournamentStandings.PlayerRank : -1;

				bool runPrizesAvailable = PhoenixTournamentUtil.AreRunPrizesAvailable(selectedTournament, tournamentProgress);

				// Replaces the whole composition, so subscribers get every piece for the newly
				// selected tournament at once.
				tournamentDataProvider.Data = new DataComposition(
					new TournamentIDData(selectedTournament),
					new TournamentBuyInData(selectedTournament),
					new TournamentPrizeTableData(selectedTournament),
					new TournamentLeaderboardData(selectedTournament, playerRank, asyncTournamentsProvider.HasClaimedLeaderboardRewards(selectedTournament.ID)),
					new TournamentURLData(selectedTournament),
					new TournamentProgressData(tournamentProgress, isParticipating, runPrizesAvailable),
					new TournamentRunData(selectedTournament, runsCount, currentRunComplete),
					new TournamentTimeData(selectedTournament),
					new BasicName(selectedTournament.Title.DisplayText),
					new BasicDescription(selectedTournament.Description.DisplayText),
					new BasicImage(selectedTournament.Img)
				);

				updatingData = false;

				// The first successful update switches the page on; later ones force an immediate
				// layout rebuild so the dialog body fits the new content.
				if(!initialized) {
					if (tournamentPageAnimator != null) {
						tournamentPageAnimator.SetBool(ANIMATOR_ON, true);
					}
				}else {
					if(tournamentBuyInDialogBody != null) {
						UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(tournamentBuyInDialogBody);
					}
				}

				initialized = true;
			}

		}


	}
}
