/*
 * Tracks a PvE or PvP traditional draft event from server state and maps its sub-state (picking,
 * playing, claiming) onto an event status. It also keeps the player's deck in the event avatar
 * data. Replacing that deck with the server's copy happens on playing and claiming states, and
 * applying saved-deck messages happens once addListeners has been called.
 */
using solnerex.core.archetypes;
using solnerex.core.deck;
using solnerex.core.deck.messages;
using solnerex.core.draft.serialization;
using solnerex.core.session;

using phoenix.data.draft.messages;
using phoenix.enums;
using phoenix.data.draft;
using phoenix.data.events;

namespace phoenix.Draft.traditional
{
	public class DraftEventState : DraftEvent 
	{
		public ArchetypeID PlayerAvatarArchetypeID;
		public SerializableDraftCollectionInfo Collection;

		private int totalLives;

		public PhoenixUserDraftState DraftState {get; private set;}

		public override void addListeners(SessionProvider session)
		{
			// Each DraftDeckSaved message updates the existing player deck in place;
			// removeListeners must be called with the same session to stop this.
			session.AddListener<DraftDeckSaved>(handleResponse);
		}

		public override void removeListeners(SessionProvider session)
		{
			session.RemoveListener<DraftDeckSaved>(handleResponse);
		}

		public override int TotalLives {get {return totalLives;}}

		private void handleResponse(DraftDeckSaved msg)
		{
			EventData.GetOne<EventAvatarData>().PlayerDeck.UpdateWith(msg.Deck);
		}

		private void setDeck(PhoenixUserDraftState draftState)
		{
			// Only replaces the player deck when the server sent one; otherwise the previous deck
			// stays.
			if(draftState.ModeInfo.Deck != null)
			{
				var avatarData = EventData.GetOne<EventAvatarData>();
				avatarData.PlayerDeck = DraftProvider.GetDraftDeck(draftState);
			}
		}

		protected override bool handleDraftState(PhoenixDraftState state)
		{
			bool handled = false;
			// Any other draft mode is left unhandled and false is returned.
			if(state.DraftMode == DraftModes.PhoenixPvEDraft || state.DraftMode == DraftModes.PhoenixPvPDraft)
			{
				handled = true;
				var draftState = (PhoenixUserDraftState)state;
				DraftState = draftState;
				ModeInfo = draftState.ModeInfo;
				// For example, 2 lives remaining and 1 loss give 3 total lives.
				totalLives = draftState.ModeInfo.LivesRemaining + draftState.ModeInfo.Losses;
				if(draftState.DraftMode == DraftModes.PhoenixPvEDraft || draftState.DraftMode == DraftModes.PhoenixPvPDraft)
				{
					if(draftState.CurrentSubState is Picking)
					{
						State = EventState.EventStatus.Drafting;
					}
					else if(draftState.CurrentSubState is Playing)
					{
						Collection = draftState.Collection;
						setDeck(draftState);
						State = EventState.EventStatus.InProgress;
					}
					else if(draftState.CurrentSubState is ClaimingRewards) 
					{
						var claim = ((ClaimingRewards)draftState.CurrentSubState);
						setDeck(draftState);
						// A WonDraft result marks victory; any other result counts as defeat.
						State = claim.Result is WonDraft ? EventState.EventStatus.CompletedVictory : EventState.EventStatus.CompletedDefeat;
					}
				}
			}
			return handled;
		}

		protected override void handleDraftEnded() 
		{
			State = EventState.EventStatus.Initial;
		}
	}
}
