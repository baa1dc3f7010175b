/*
 * Deck-editor model for a drafted deck, in which the deck is drawn from the pool of drafted cards.
 * Load must run first: it fills the drafted pool from the general and sideboard piles, fills the
 * deck from the general pile, pads the pool with basic runes, then picks the avatar and the deck
 * name. Moves into the deck are capped by the remaining counts and checked by the in-progress
 * draft validator against the prospective piles. Sideboard moves only shrink or grow the deck.
 * AsSerializableDeck strips the rune padding back out of the sideboard before building the saved
 * deck.
 */
using phoenix.data.deck.validation;
using System.Collections.Generic;
using deckbuilder;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.match.selection;
using phoenix.data.Cards;
using phoenix.data.DeckEditor.composition.components;
using phoenix.deckeditor.data;
using phoenix.DeckEditor.commands;
using phoenix.DeckEditor.wizard;
using phoenix.enums;
using phoenix.selection.node;
using UnityEngine;

namespace phoenix.deckEditor
{
	public sealed class EditDeckFromDraft : EditDeckModel, IDeckEditorModel
	{
		private readonly Selection selection;
		private readonly ArchetypeStacks draftedStacks;
		private readonly ManaWizard wizard;
		/// <summary>
		/// This avatar is tried at the end of every Load, but it is selected only when it is
		/// present in the drafted pool.
		/// </summary>
		private readonly ArchetypeID _defaultAvatarId = new ArchetypeID("ba4ac25e-3d79-41ee-a93a-78224632e693");

		private DeckValidator validator;

		public EditDeckFromDraft()
		{
			Finder.TryFind(out selection);

			draftedStacks = new ArchetypeStacks(ArchetypeSourceData.Sources.Draft, false);
			// remainingStacks takes its counts from the drafted pool together with the deck and
			// sideboard stacks; moveToDeck caps each move by it, and AsSerializableDeck saves it
			// as the sideboard.
			remainingStacks = new RemainingStacks(draftedStacks, new IArchetypeStacks[] {deckStacks, sideboardStacks});
			buildModel(remainingStacks, new DraftOwnershipData());

			wizard = new ManaWizard(DeckConstants.Draft.MinDeckCount, DeckConstants.Draft.DefaultManaToAdd, DeckConstants.Draft.MaxDeckCount);

			validator = DeckValidationFactory.GetInProgressDraftValidator();
		}

		/// <summary>
		/// Sending a card to the sideboard only removes it from the deck. A successful move
		/// unreadies the current choice, and a current choice that is not an ISideboardChoice
		/// throws InvalidCastException.
		/// </summary>
		protected override bool moveToSideboard(ArchetypeID card, int toMove)
		{
			var result = moveFromDeck(card, toMove);

			if (result)
			{
				((ISideboardChoice)selection.CurrentChoice).Unready();
			}

			return result;
		}

		/// <summary>
		/// Mirror of moveToSideboard: it adds to the deck and unreadies the choice only when the
		/// move succeeded.
		/// </summary>
		protected override bool moveFromSideboard(ArchetypeID card, int toMove)
		{
			var result = moveToDeck(card, toMove);

			if (result)
			{
				((ISideboardChoice)selection.CurrentChoice).Unready();
			}

			return result;
		}

		/// <summary>
		/// The saved sideboard is a copy of the remaining counts with every basic rune stack
		/// removed, so the 200-copy padding from addSimpleRunes is never written as sideboard
		/// cards.
		/// </summary>
		public SerializableDeck AsSerializableDeck()
		{
			var sideboardCount = new ArchetypeStacks(ArchetypeSourceData.Sources.Sideboard, false);

			sideboardCount.SetAllCounts(remainingStacks.Counts);

			foreach (KeyValuePair<Colors, List<ArchetypeID>> nonPremiumRunes in wizard.BasicMana.NonPremium)
			{
				foreach (ArchetypeID item in nonPremiumRunes.Value)
				{
					sideboardCount.RemoveStack(item);
				}
			}
			foreach (KeyValuePair<Colors, List<ArchetypeID>> premiumRunes in wizard.BasicMana.Premium)
			{
				foreach (ArchetypeID item in premiumRunes.Value)
				{
					sideboardCount.RemoveStack(item);
				}
			}

			return PhoenixDecks.GetSerializableDeck(
				sourceDeck,
				deckName.Name,
				deckStacks.Counts,
				sideboardCount.Counts,
				avatarStacks.Counts,
				manaWizardActive);
		}

		/// <summary>
		/// Cards from the general pile go into both the drafted pool and the deck, and sideboard
		/// cards go only into the pool. Archetypes that are not in archetypes.All are logged and
		/// skipped.
		/// </summary>
		public void Load(DeckComponent deck)
		{
			sourceDeck = deck;
			deckStacks.Clear();
			draftedStacks.Clear();
			Pile pile;
			if (deck.Piles.TryGetValue("GeneralPile", out pile))
			{
				foreach (KeyValuePair<ArchetypeID, int> value in pile)
				{
					ArchetypeComponent temp;
					if (archetypes.All.TryGetValue(value.Key, out temp))
					{
						draftedStacks.AddToCount(value.Key, value.Value);
						deckStacks.AddToCount(value.Key, value.Value);
					}
					else
					{
						Debug.LogError(string.Format("Decks contains an unidentified archetype: {0}.", value.Key));
					}
				}
			}

			if (deck.Piles.TryGetValue("SideboardPile", out pile))
			{
				foreach (KeyValuePair<ArchetypeID, int> value in pile)
				{
					ArchetypeComponent temp;
					if (archetypes.All.TryGetValue(value.Key, out temp))
					{
						draftedStacks.AddToCount(value.Key, value.Value);
					}
					else
					{
						Debug.LogError("Sideboard contains invalid archetype: " + value.Key);
					}
				}
			}
			// Padding goes in after both piles are read, so the pool offers 200 of each basic rune
			// whatever the saved deck held.
			addSimpleRunes(draftedStacks);

			if (deck.Piles.TryGetValue("AvatarPile", out pile))
			{
				foreach (KeyValuePair<ArchetypeID, int> value in pile)
				{
					ArchetypeComponent temp;
					if (archetypes.All.TryGetValue(value.Key, out temp))
					{
						avatarStacks.AddToCount(value.Key, value.Value);
						SelectAvatar(value.Key, true);
					}
					else
					{
						Debug.LogError("Avatar contains invalid archetype: " + value.Key);
					}
				}
			}

			// Because selectAvatarCard clears the avatar pile, this default replaces any avatar
			// read from AvatarPile whenever the default is in the drafted pool. Passing
			// initialLoad as true leaves UnsavedChanges false.
			SelectAvatar(_defaultAvatarId, true);
			DeckNameData nameData;
			// Falls back to the localized default name when there is no composition, no name data,
			// or a blank name.
			if (deck.Composition != null
				&& deck.TryGetOne(out nameData)
				&& !string.IsNullOrEmpty(nameData.Name.Trim()))
			{
				deckName.Name = nameData.Name;
			}
			else
			{
				deckName.Name = L.LT("draft.defaultDeckName");
			}

			new ResetFiltersCommand().Execute();
		}

		/// <summary>
		/// Only a card with a positive count in the drafted pool can become the avatar. A
		/// successful pick sets UnsavedChanges to true unless this is the initial load.
		/// </summary>
		public void SelectAvatar(ArchetypeID card, bool initialLoad)
		{
			var avatarInStack = draftedStacks.Counts.ContainsKey(card) && draftedStacks.Counts[card] > 0;

			if (avatarInStack && selectAvatarCard(card, 1))
			{
				deckSave.UnsavedChanges = !initialLoad;
			}
		}

		public bool HasUnownedCards()
		{
			return false;
		}

		/// <summary>
		/// The advanced wizard works against the drafted pool. The basic wizard's result is ORed
		/// into UnsavedChanges, so an earlier unsaved state is never cleared here.
		/// </summary>
		public void RunManaWizard()
		{
			if (manaWizardActive)
				wizard.RunAdvanced(deckStacks, false, draftedStacks);
			else
				deckSave.UnsavedChanges |= wizard.RunBasic(deckStacks, true);
		}

		/// <summary>
		/// Runs the same basic pass as RunManaWizard but with the flag set to false, and leaves
		/// UnsavedChanges untouched.
		/// </summary>
		public bool ManaWizardWouldModify()
		{
			return wizard.RunBasic(deckStacks, false);
		}

		public int MinimumMana { get { return DeckConstants.Draft.MinimumManaAmount; } }

		/// <summary>
		/// Clamps the request to what remains, so asking for 3 when 2 remain moves 2. It validates
		/// a prospective general pile, built with WithCard, alongside the current sideboard, and
		/// changes nothing when validation fails.
		/// </summary>
		protected override bool moveToDeck(ArchetypeID card, int toMove)
		{
			var moved = false;
			int existing;
			remainingStacks.Counts.TryGetValue(card, out existing);
			toMove = Mathf.Min(toMove, existing);

			if (toMove > 0)
			{
				IDictionary<ArchetypeID, int> newCounts = deckStacks.Counts.WithCard(card, toMove);
				var allStacks = new Dictionary<string, IDictionary<ArchetypeID, int>>()
				{
					{ "GeneralPile", newCounts },
					{ "SideboardPile", sideboardStacks.Counts },
				};


				if (validator.Validate(allStacks))
				{
					deckStacks.AddToCount(card, toMove);
					moved = true;
				}
			}

			return moved;
		}

		/// <summary>
		/// Clamps to the count already in the deck and skips validation, so a removal succeeds
		/// whenever the card is in the deck.
		/// </summary>
		protected override bool moveFromDeck(ArchetypeID card, int toMove)
		{
			var moved = false;
			int existing;
			deckStacks.Counts.TryGetValue(card, out existing);
			toMove = Mathf.Min(toMove, existing);

			if (toMove > 0)
			{
				deckStacks.AddToCount(card, -toMove);
				moved = true;
			}

			return moved;
		}

		/// <summary>
		/// Replaces the whole avatar pile with this card and stores the card's image name on the
		/// composition's selected-avatar component.
		/// </summary>
		bool selectAvatarCard(ArchetypeID card, int toMove)
		{
			bool moved = false;
			if (toMove > 0)
			{
				avatarStacks.Clear();
				avatarStacks.AddToCount(card, toMove);
				Composition.GetOne<SelectedAvatarDataComponent>().SelectedAvatarName = archetypes.All[card].GetOne<ImageData>().ImageName;
				moved = true;
			}
			return moved;
		}

		/// <summary>
		/// Returns the drafted pool count, or 0 when the card is absent; basic runes report their
		/// 200-copy padding.
		/// </summary>
		public int GetAvailableCount(ArchetypeComponent archetype)
		{
			var total = 0;
			draftedStacks.Counts.TryGetValue(archetype.ArchetypeID, out total);
			return total;
		}

		void addSimpleRunes(ArchetypeStacks stack)
		{
			foreach (var runeCollection in wizard.BasicMana.NonPremium)
			{
				foreach (ArchetypeID rune in runeCollection.Value)
				{
					stack.AddToCount(rune, 200);
				}
			}
			foreach (var premiumRune in wizard.BasicMana.Premium)
			{
				foreach (ArchetypeID rune in premiumRune.Value)
				{
					stack.AddToCount(rune, 200);
				}
			}
		}

		/// <summary>
		/// Only the advanced wizard reruns automatically; the basic wizard runs only through
		/// RunManaWizard.
		/// </summary>
		protected override void runManaWizardIfNeeded()
		{
			if (manaWizardActive)
				wizard.RunAdvanced(deckStacks, false, draftedStacks);
		}
	}
}
