/*
 * Tracks a PvE or PvP forge event from server state, mapping its sub-state onto an event status.
 * Unlike the traditional draft, no deck is saved for the player. Instead, on playing and claiming
 * states a deck is built locally from the cards picked so far and stored in the event avatar data.
 * No session listeners are needed.
 */
using System.Collections.Generic;
using System.Linq;

using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.draft.serialization;

using phoenix.data.draft.messages;
using phoenix.enums;
using phoenix.Draft;
using phoenix.data.draft;
using phoenix.data.events;
using phoenix.data.survival;

namespace phoenix.data.draft.forge
{
	/// <summary>
	/// A state which is a drafting state but doesn't require a preset deck.
	/// </summary>
	public class ForgeEventState : DraftEvent
	{
		public ArchetypeID PlayerAvatarArchetypeID;
		private int totalLives;

		public override int TotalLives {
			get { return totalLives; }
		}

		/// <summary>
		/// Creates a deck whose single "GeneralPile" holds the given cards. The deck is marked
		/// valid for the event and tagged with a FakeDeck component.
		/// </summary>
		public DeckComponent GetEmptyDeck(ArchetypeID avatarId, IEnumerable<ArchetypeID> generalPile) {
			var draftDeck = new DraftDeck();
			var deckData = new SerializableDeck()
			{
				Attributes = new solnerex.core.attributes.MutableAttributes(),
				DeckID = draftDeck.DeckID,
				DeckLocked = null,
				Name = L.LT("draft.forge.defaultDeckName"),
				Piles = new Dictionary<string, ArchetypeID[]>()
				{
					{"GeneralPile", generalPile.ToArray()}
				},
			};
			var deck = Decks.Find().Create(deckData);
			deck.GetOne<DeckValidationData>().ValidForEvent = true;
			deck.Add(new FakeDeck());
			return deck;
		}

		/// <summary>
		/// Forge state arrives only through handleDraftState, so there is nothing to subscribe to.
		/// </summary>
		public override void addListeners(solnerex.core.session.SessionProvider session){}
		public override void removeListeners(solnerex.core.session.SessionProvider session){}

		private void setDeck(ArchetypeID avatar, IEnumerable<ArchetypeID> generalPile)
		{
			EventData.GetOne<EventAvatarData>().PlayerDeck = GetEmptyDeck(avatar, generalPile);
		}

		protected override bool handleDraftState(PhoenixDraftState state)
		{
			bool handled = false;
			// Only the two forge modes are handled; any other mode returns false.
			if(state.DraftMode == DraftModes.PhoenixPvEForge || state.DraftMode == DraftModes.PhoenixPvPForge)
			{
				var forgeState = (PhoenixUserForgeState)state;
				handled = true;
				if(forgeState.DraftMode == DraftModes.PhoenixPvEForge || forgeState.DraftMode == DraftModes.PhoenixPvPForge)
				{
					ModeInfo = forgeState.ModeInfo;
					PlayerAvatarArchetypeID = forgeState.ModeInfo.UserAvatar;
					// For example, 3 lives remaining and 2 losses give 5 total lives.
					totalLives = forgeState.ModeInfo.LivesRemaining + forgeState.ModeInfo.Losses;
					if(forgeState.CurrentSubState is Picking)
					{
						State = EventState.EventStatus.Drafting;
					}
					else if(forgeState.CurrentSubState is Playing)
					{
						// Takes the card ID from each earlier pick; the query is run when
						// GetEmptyDeck calls ToArray.
						var generalPile = forgeState.Collection.PreviousPicks.Select(p => p.Item1);
						setDeck(forgeState.ModeInfo.UserAvatar, generalPile);
						State = EventState.EventStatus.InProgress;
					}
					else if(forgeState.CurrentSubState is ClaimingRewards) 
					{
						var generalPile = forgeState.Collection.PreviousPicks.Select(p => p.Item1);
						var claim = ((ClaimingRewards)forgeState.CurrentSubState);
						setDeck(forgeState.ModeInfo.UserAvatar, generalPile);
						// A WonDraft result marks victory; any other result counts as defeat.
						State = claim.Result is WonDraft ? EventState.EventStatus.CompletedVictory : EventState.EventStatus.CompletedDefeat;
					}
				}
			}
			return handled;
		}

		protected override void handleDraftEnded()
		{
			// Clears the avatar along with resetting the status when the draft ends.
			PlayerAvatarArchetypeID = null;
			State = EventState.EventStatus.Initial;
		}
	}
}
