/*
 * On Start, sets an animator bool that tells whether the configured game mode is in progress.
 * Campaign and Event use their own providers, and every other mode uses its event state.
 */
using UnityEngine;
using phoenix.data.events;
using phoenix.enums;
using solnerex.core;
using phoenix.advancedCampaign;
using solnerex.core.asynctournament;

namespace phoenix.events.renderers {
	internal class InProgressAnimator : MonoBehaviour {
		[SerializeField]
		private Animator animator = null;
		[SerializeField]
		private GameModes mode = GameModes.None;
		[SerializeField]
		private string boolProperty = "InProgress";

		private void Start() {
			var eventProvider = Finder.FindOrThrow<GameModeProvider>();
			var state = eventProvider.GetStateForMode(mode);
			bool inProgress;
			if(mode == GameModes.Campaign) {
				inProgress = Finder.FindOrThrow<AdvancedCampaignProvider>().HaveCampaignInProgress;
			}
			else if(mode == GameModes.Event) {
				var ec = Finder.FindOrThrow<AsyncTournamentsProvider>();
				inProgress = false;
				// Becomes true if the player takes part in any active tournament. With no active
				// tournaments, it stays false.
				foreach(var event_ in ec.ActiveTournaments) {
					inProgress = ec.IsParticipating(event_.ID);

					if(inProgress) {
						break;
					}
				}
			}
			else {

				// Any other mode is in progress once its state exists and has left Initial.
				inProgress = state != null && state.State != EventState.EventStatus.Initial;
			}
			animator.SetBool(boolProperty, inProgress);
		}
	}
}
