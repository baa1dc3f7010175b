/*
 * Drives the client side of a traditional draft. updateWithState caches each server draft state
 * and either fills the draft data with the offered pack, deck and sideboard, or, once playing,
 * opens the deck editor. Pick builds a deck from those data sources and checks the pick against
 * the cached state. If that check fails, it rebuilds the piles from the server's previous picks;
 * if that also fails, it tears the draft down and reopens it. Otherwise it writes the pick and
 * deck to the session. Pick relies on updateWithState having run first.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.draft.serialization;
using solnerex.core.session;
using phoenix.command;
using phoenix.data.context;
using phoenix.data.draft;
using phoenix.data.draft.messages;
using phoenix.deckeditor.commands;
using phoenix.deckeditor.data;
using phoenix.DeckEditor.composition;
using phoenix.DeckEditor.wizard;
using phoenix.Draft.command;
using phoenix.Draft.forge;
using phoenix.enums;
using phoenix.play.commands;
using UnityEngine;


namespace phoenix.Draft.traditional
{
	public class DraftProvider : ForgeProvider
	{
		/// <summary>
		/// Deck ID and name come from the last Picking state and are echoed in every deck sent with
		/// a pick.
		/// </summary>
		private DeckID inProgressDeckId;

		private string inProgressDeckName;

		/// <summary>
		/// Last state given to updateWithState; it stays null until then, and while it is null
		/// every pick fails validation.
		/// </summary>
		private DraftUserState cachedStateForValidation;

		/// <summary>
		/// Collection info of that same state; its PreviousPicks are the server's ordered record,
		/// used to detect and rebuild wrong piles.
		/// </summary>
		private SerializableDraftCollectionInfo cachedSelectionInfo;

		public DraftProvider(SessionProvider session, DraftEvent state) : base(session, state)
		{
			// The default deck name is set from a localization key before any state arrives.
			data.GetOne<DeckName>().Name = L.LT("draft.defaultDeckName");
		}

		public override bool Pick(ArchetypeID selectedCard)
		{
			// The result only says whether a selection was written to the session, not whether the
			// server accepted it.
			bool flag = false;
			// Marks the data unloaded and drops the offered pack; updateWithState later refills
			// Collection and sets Loaded back to true.
			data.Loaded = false;
			data.Clear(ArchetypeSourceData.Sources.Collection);
			SerializableDeck inProgressDeck = getInProgressDeck();
			if (!validatePick(selectedCard, inProgressDeck))
			{
				SerializableDeck fixedDeck;
				if (!tryFixDraft(selectedCard, out fixedDeck))
				{
					Debug.LogError($"Cannot complete draft pick of {selectedCard}, invalid draft selection. Halt and restart draft scene.");
					// Abandons the draft locally, and Pick returns false.
					haltAndCatchFire();
					return flag;
				}
				flag = true;
				session.Write(Outgoing.DraftSelectionWithDeck(_state.DraftId, new List<ArchetypeID> { selectedCard }, fixedDeck));
				return flag;
			}
			flag = true;
			session.Write(Outgoing.DraftSelectionWithDeck(_state.DraftId, new List<ArchetypeID> { selectedCard }, inProgressDeck));
			return flag;
		}

		private bool validatePick(ArchetypeID selectedCard, SerializableDeck inProgressDeck)
		{
			if (cachedStateForValidation == null)
			{
				Debug.LogError("Invalid draft selection, no selection currently exists.");
				return false;
			}
			Picking picking = cachedStateForValidation.CurrentSubState as Picking;
			if (picking == null)
			{
				Debug.LogError("Invalid draft selection, not in picking state.");
				return false;
			}
			// Checks in order that the card is in the current offer, that picks remain, that the
			// selection info is the Phoenix type, and that the deck holds no more cards than the
			// draft deals. For example, 3 packs of 15 allow 45 cards, so piles summing to 46 fail.
			if (picking.SelectionInfo.Choices.Any((ArchetypeID x) => x == selectedCard))
			{
				if (picking.RemainingPicks == 0)
				{
					Debug.LogError($"Zero remaining picks.");
					return false;
				}
				PhoenixDraftSelectionInfo phoenixDraftSelectionInfo = picking.SelectionInfo as PhoenixDraftSelectionInfo;
				if (phoenixDraftSelectionInfo == null)
				{
					Debug.LogError($"Unexpected selectionInfo type {picking.SelectionInfo}");
					return false;
				}
				// Counts cards across every pile present, so deck and sideboard together; a
				// rebuilt pile set also counts its empty AvatarPile.
				int num = (from pile in inProgressDeck.Piles
						   select pile.Value).Sum((ArchetypeID[] pile) => pile.Length);
				int num2 = phoenixDraftSelectionInfo.TotalPacks * phoenixDraftSelectionInfo.PackSize;
				if (num > num2)
				{
					Debug.LogError($"Cannot pick {num} out of {num2} offered draft cards.");
					return false;
				}
				return true;
			}
			Debug.LogError($"Invalid draft selection, archetypeID {selectedCard} not in current offer.");
			return false;
		}

		private bool tryFixDraft(ArchetypeID selectedCard, out SerializableDeck fixedDeck)
		{
			Picking picking = ((cachedStateForValidation != null) ? (cachedStateForValidation.CurrentSubState as Picking) : null);
			fixedDeck = null;
			if (picking == null)
			{
				Debug.LogError("Not picking, cannot fix draft.");
				return false;
			}
			// This cast throws if the cached state is not a PhoenixUserDraftState.
			PhoenixUserDraftState phoenixUserDraftState = (PhoenixUserDraftState)cachedStateForValidation;
			DraftDeck deck = phoenixUserDraftState.ModeInfo.Deck;
			IEnumerable<ArchetypeID> first = from x in cachedSelectionInfo.PreviousPicks
											 select x.Item1;
			IEnumerable<ArchetypeID> second = deck.Piles.SelectMany((KeyValuePair<string, ArchetypeID[]> x) => x.Value);
			// Compares the previous picks, in order, with the server deck's cards flattened in
			// pile enumeration order. Only a mismatch leads to a rebuild; equal sequences return
			// false with no fix.
			if (!first.SequenceEqual(second))
			{
				Debug.LogError("Previous picks and selected ids are not equal, attempting pile reset.");
				// The rebuilt deck is validated again, so a card outside the current offer still
				// fails here.
				Dictionary<string, ArchetypeID[]> piles = resetDraftPile(selectedCard);
				fixedDeck = getInProgressDeck(piles);
				return validatePick(selectedCard, fixedDeck);
			}
			return false;
		}

		private void haltAndCatchFire()
		{
			// The DraftContext object is cleaned up before GoToDraft runs in Draft mode.
			ContextObjectUtil.CleanupContextObject("DraftContext", true);
			CommandUtil.Execute(new GoToDraft(GameModes.Draft));
		}

		protected override void updateWithState(DraftUserState newState)
		{
			cachedStateForValidation = newState;
			cachedSelectionInfo = newState.Collection;
			if (newState.CurrentSubState is Picking)
			{
				Picking picking = (Picking)newState.CurrentSubState;
				SerializableDraftSelectionInfo selectionInfo = picking.SelectionInfo;
				data.RemainingPicks = picking.RemainingPicks;
				// Keeps the previous maximum unless the selection info supplies pack size and
				// count. For example, 3 packs of 15 give 45, and with 40 picks remaining progress
				// becomes 5 of 45.
				float num = _progress.Max;
				if (selectionInfo is PhoenixDraftSelectionInfo)
				{
					PhoenixDraftSelectionInfo phoenixDraftSelectionInfo = (PhoenixDraftSelectionInfo)picking.SelectionInfo;
					num = (float)phoenixDraftSelectionInfo.PackSize * (float)phoenixDraftSelectionInfo.TotalPacks;
				}
				_progress.Set(num - (float)picking.RemainingPicks, num);
				data.Pack = picking.SelectionInfo.PackNum;
				PhoenixUserDraftState phoenixUserDraftState = (PhoenixUserDraftState)newState;
				PhoenixDraftModeInfo modeInfo = phoenixUserDraftState.ModeInfo;
				// Stored for getInProgressDeck, which sends them back with each pick.
				inProgressDeckId = modeInfo.Deck.DeckID;
				inProgressDeckName = (string)modeInfo.Deck.Name;
				// The offer goes to Collection, GeneralPile to Deck and SideboardPile to
				// Sideboard; a missing pile key throws KeyNotFoundException.
				data.AddItems(ArchetypeSourceData.Sources.Collection, picking.SelectionInfo.Choices);
				data.AddItems(ArchetypeSourceData.Sources.Deck, modeInfo.Deck.Piles["GeneralPile"]);
				data.AddItems(ArchetypeSourceData.Sources.Sideboard, modeInfo.Deck.Piles["SideboardPile"]);
			}
			else if (newState.CurrentSubState is Playing)
			{
				data.RemainingPicks = 0;
				DeckComponent draftDeck = GetDraftDeck(newState);
				GameMode contextObjectByComponent = ContextObjectUtil.GetContextObjectByComponent<GameMode>("DraftContext");
				// A missing GameMode component gives Unknown, which, like every mode except Draft,
				// opens the builder in Forge mode.
				GameModes gameModes = contextObjectByComponent?.Mode ?? GameModes.Unknown;
				DeckBuilderConfig.Mode mode = ((gameModes == GameModes.Draft) ? DeckBuilderConfig.Mode.Draft : DeckBuilderConfig.Mode.Forge);
				DeckBuilderConfig deckBuilderConfig = new DeckBuilderConfig(mode, draftDeck, false);
				// The editor is handed GoToEvents for the same mode and a RunManaWizard command.
				CommandUtil.Execute(new EditDeck(deckBuilderConfig, new GoToEvents(gameModes, false), new RunManaWizard(false), false));
			}
			// Set after every sub-state, including ones that neither branch handles.
			data.Loaded = true;
		}

		private SerializableDeck getInProgressDeck(Dictionary<string, ArchetypeID[]> piles = null)
		{
			if (piles == null)
			{
				// Default piles contain only GeneralPile and SideboardPile, with no AvatarPile
				// key.
				piles = getPiles(data);
			}
			SerializableDeck result = new SerializableDeck
			{
				DeckID = inProgressDeckId,
				Name = inProgressDeckName,
				Piles = piles
			};
			return result;
		}

		private Dictionary<string, ArchetypeID[]> resetDraftPile(ArchetypeID selectedCard)
		{
			List<ArchetypeID> list = (from x in cachedSelectionInfo.PreviousPicks
									  select x.Item1).ToList();
			// All previous picks plus the new card go into GeneralPile in pick order, with empty
			// sideboard and avatar piles.
			list.Add(selectedCard);
			Dictionary<string, ArchetypeID[]> dictionary = new Dictionary<string, ArchetypeID[]>();
			dictionary["GeneralPile"] = list.ToArray();
			dictionary["SideboardPile"] = new ArchetypeID[0];
			dictionary["AvatarPile"] = new ArchetypeID[0];
			return dictionary;
		}

		private Dictionary<string, ArchetypeID[]> getPiles(DraftData data)
		{
			ArchetypeID[] value;
			ArchetypeID[] value2;
			// Float progress values are truncated to int. When one pick remains and the Deck
			// source holds as many cards as the whole draft, every card moves to SideboardPile,
			// sideboard cards first, and GeneralPile is sent empty. For example, progress 44 of 45
			// with 45 Deck items.
			if ((int)_progress.Current + 1 == (int)_progress.Max && data.GetItems(ArchetypeSourceData.Sources.Deck).Count == (int)_progress.Max)
			{
				List<ArchetypeID> list = new List<ArchetypeID>();
				list.AddRange(data.GetItems(ArchetypeSourceData.Sources.Sideboard));
				list.AddRange(data.GetItems(ArchetypeSourceData.Sources.Deck));
				value = new ArchetypeID[0];
				value2 = list.ToArray();
			}
			else
			{
				value = data.GetItems(ArchetypeSourceData.Sources.Deck).ToArray();
				value2 = data.GetItems(ArchetypeSourceData.Sources.Sideboard).ToArray();
			}
			Dictionary<string, ArchetypeID[]> dictionary = new Dictionary<string, ArchetypeID[]>();
			dictionary["GeneralPile"] = value;
			dictionary["SideboardPile"] = value2;
			return dictionary;
		}

		/// <summary>
		/// Builds a deck component from any Phoenix draft state; the cast throws for other state
		/// types.
		/// </summary>
		public static DeckComponent GetDraftDeck(DraftUserState state)
		{
			PhoenixUserDraftState obj = (PhoenixUserDraftState)state;
			DraftDeck deck = obj.ModeInfo.Deck;
			SerializableDeck serializableDeck = new SerializableDeck
			{
				Attributes = new MutableAttributes(),
				DeckID = deck.DeckID,
				DeckLocked = null,
				Name = (string)deck.Name,
				Piles = deck.Piles
			};
			DeckComponent deckComponent = Decks.Find().Create(serializableDeck);
			// Event validity is taken from the server deck's IsValid flag rather than computed
			// here.
			deckComponent.GetOne<DeckValidationData>().ValidForEvent = deck.IsValid;
			return deckComponent;
		}
	}
}
