/*
 * Builds a deck from clipboard text and, if the import validator passes it, stores the result in
 * ImportedDeck. The text is split into lines. Each line gives a count, a set number and a card
 * number. Each set/card key is looked up in an index of card archetypes, with two key rewrites
 * tried as fallbacks. Copies go to owned archetypes first, into a main pile and, after a dashed
 * line, a sideboard. An unparseable line or an unknown card stops the command with Succeeded
 * false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.ids;
using solnerex.core.localization;
using phoenix;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.data.deck.validation;
using phoenix.enums;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using phoenix.util;
using UnityEngine;

namespace deckbuilder.commands
{
	public class ImportClipboardDeckCommand : ImportDeckCommand
	{
		/// <summary>
		/// Captures an optional signed count, the first digit run after it as the set number, and
		/// the digits after "#" as the card number. For "4 Name (Set1 #12" the groups are 4, 1 and
		/// 12. An empty group parses to 0.
		/// </summary>
		private readonly Regex lineRegex = new Regex("^(-?[0-9]*)[^0-9]*([0-9]*)\\s*#\\s*([0-9]*)");
		private readonly Regex sideboardBreak = new Regex("^-+$");

		/// <summary>
		/// Key rewrites used when a card's own key has no archetypes. They are tried before the
		/// set-0-to-set-1 rewrite.
		/// </summary>
		private readonly Dictionary<CardExportKey, CardExportKey> exportKeyFallbacks = new Dictionary<CardExportKey, CardExportKey>
		{
			{
				new CardExportKey(0, 1),
				new CardExportKey(2, 2)
			},
			{
				new CardExportKey(0, 23),
				new CardExportKey(2, 103)
			},
			{
				new CardExportKey(0, 52),
				new CardExportKey(2, 201)
			},
			{
				new CardExportKey(0, 57),
				new CardExportKey(2, 216)
			},
			{
				new CardExportKey(0, 59),
				new CardExportKey(2, 171)
			},
			{
				new CardExportKey(0, 64),
				new CardExportKey(2, 231)
			},
			{
				new CardExportKey(0, 65),
				new CardExportKey(2, 186)
			}
		};

		protected override IEnumerator execute()
		{
			Collection collection = Finder.FindOrThrow<Collection>();
			string text = Clipboard.GetText();
			// Splitting on ")" also ends a line at a closing parenthesis. Text after it becomes
			// its own entry, which is skipped if blank after trimming and must otherwise match
			// lineRegex.
			string[] lines = text.Split(new string[4]
			{
				"\r\n",
				"\r",
				"\n",
				")"
			}, StringSplitOptions.RemoveEmptyEntries);
			// Only the first line is checked here; the loop below checks each later line.
			if (lines == null || lines.Length == 0 || !lineRegex.IsMatch(lines[0]))
			{
				Debug.LogWarningFormat("Clipboard does not contain a valid string for import");
				Succeeded = false;
				yield break;
			}
			Archetypes archetypes = Archetypes.Find();
			// Sigils unlocked by owned products. Free-mana cards in this set take their whole
			// count, whatever the collection holds.
			HashSet<ArchetypeID> unlockedSigils = new HashSet<ArchetypeID>();
			Dictionary<CardExportKey, List<ArchetypeComponent>> archetypesByKey = new Dictionary<CardExportKey, List<ArchetypeComponent>>();
			// Card archetypes are grouped by set/card key, since several can share one. Products
			// with at least one owned copy add their unlocked sigil IDs. All other archetypes are
			// skipped.
			foreach (KeyValuePair<ArchetypeID, ArchetypeComponent> entry in archetypes.All)
			{
				ArchetypeComponent archetype = entry.Value;
				if (archetype.TryGetOne<CardTypeData>(out var cardData))
				{
					CardExportKey key = new CardExportKey(cardData.SetNumber, cardData.CardNumber);
					if (!archetypesByKey.TryGetValue(key, out var keyArchetypes))
					{
						keyArchetypes = new List<ArchetypeComponent>();
						archetypesByKey.Add(key, keyArchetypes);
					}
					keyArchetypes.Add(archetype);
					continue;
				}
				if (!archetype.TryGetOne<ProductData>(out var _))
				{
					continue;
				}
				IAttribute<ArchetypeID[]> attribute = archetype.GetAttribute<ArchetypeID[]>(PhoenixAttributes.UnlockedSigilsIDs);
				if (attribute.Value == null || attribute.Value.Length <= 0 || collection.GetTotalCount(archetype.ArchetypeID) <= 0)
				{
					continue;
				}
				ArchetypeID[] sigilIds = attribute.Value;
				foreach (ArchetypeID item in sigilIds)
				{
					unlockedSigils.Add(item);
				}
			}
			int capacity = 64;
			List<ArchetypeID> mainPile = new List<ArchetypeID>(capacity);
			List<ArchetypeID> sideboardPile = new List<ArchetypeID>(capacity);
			Dictionary<ArchetypeID, int> usedCounts = new Dictionary<ArchetypeID, int>(capacity);
			// Switches to the sideboard only once. A second dashed line fails lineRegex and aborts
			// the import.
			List<ArchetypeID> currentPile = mainPile;
			foreach (string line in lines)
			{
				string trimmed = line.Trim();
				if (string.IsNullOrEmpty(trimmed))
				{
					continue;
				}
				Match match = lineRegex.Match(trimmed);
				if (!match.Success)
				{
					if (sideboardBreak.IsMatch(trimmed) && currentPile == mainPile)
					{
						currentPile = sideboardPile;
						continue;
					}
					Debug.LogWarningFormat("Line {0} does not match the export format", trimmed);
					Succeeded = false;
					yield break;
				}
				int count;
				int setNumber;
				int cardNumber;
				try
				{
					// A failed or empty parse leaves 0. A count of zero or less later skips the
					// line.
					count = 0;
					int.TryParse(match.Groups[1].Value, out count);
					setNumber = 0;
					int.TryParse(match.Groups[2].Value, out setNumber);
					cardNumber = 0;
					int.TryParse(match.Groups[3].Value, out cardNumber);
				}
				catch (Exception exception)
				{
					for (int j = 0; j < match.Groups.Count; j++)
					{
						Group group = match.Groups[j];
						Debug.LogFormat("Match {0} = {1}", j, group.Value);
					}
					Debug.LogException(exception);
					Succeeded = false;
					yield break;
				}
				CardExportKey exportKey = new CardExportKey(setNumber, cardNumber);
				// Lookup order is the exact key, then the exportKeyFallbacks rewrite, then set 0
				// changed to set 1. For example, set 0 card 1 tries (0,1), then (2,2), then (1,1).
				archetypesByKey.TryGetValue(exportKey, out var candidates);
				if (candidates == null || candidates.Count == 0)
				{
					archetypesByKey.TryGetValue(getExportKeyFallback(exportKey), out candidates);
				}
				if (candidates == null || candidates.Count == 0)
				{
					archetypesByKey.TryGetValue(convertSet0Card(exportKey), out candidates);
				}
				if (candidates == null || candidates.Count == 0)
				{
					Debug.LogWarningFormat("No matching archetypes found for Set{0} #{1}", setNumber, cardNumber);
					Succeeded = false;
					yield break;
				}
				// candidates is the list held in archetypesByKey, so the removal and the sort
				// persist for later lines with the same key. If removal empties it, the line adds
				// nothing but does not fail.
				removeInvalidCardsForImport(candidates);
				candidates.Sort(SortArchetypesForImport);
				bool isFreeMana = candidates.Any((ArchetypeComponent x) => x.GetOne<CardTypeData>().IsFreeMana);
				// Free-mana cards keep the full requested count; other cards are capped at the
				// default per-card maximum. With a cap of 3, a count of 5 gives remaining 3.
				int remaining = Mathf.Min(count, isFreeMana ? count : DeckConstants.Default.MaxCardInstancesDefault);
				if (remaining <= 0)
				{
					continue;
				}
				// Walks candidates from the end of the sort order toward index 0. Each candidate
				// takes at most the copies the collection still has after earlier lines
				// (usedCounts). Index 0 and unlocked free-mana sigils take all that remain. With
				// remaining 3, candidates [A, B] and B owned once, B gets 1 and A gets 2.
				for (int index = candidates.Count - 1; index >= 0; index--)
				{
					ArchetypeComponent archetypeComponent = candidates[index];
					int totalCount = collection.GetTotalCount(archetypeComponent.ArchetypeID);
					usedCounts.TryGetValue(archetypeComponent.ArchetypeID, out var alreadyUsed);
					int toAdd = ((index <= 0 || (isFreeMana && unlockedSigils.Contains(archetypeComponent.ArchetypeID))) ? remaining : Mathf.Min(totalCount - alreadyUsed, remaining));
					if (toAdd <= 0)
					{
						continue;
					}
					for (int j = 0; j < toAdd; j++)
					{
						currentPile.Add(archetypeComponent.ArchetypeID);
					}
					usedCounts[archetypeComponent.ArchetypeID] = alreadyUsed + toAdd;
					remaining -= toAdd;
					if (remaining <= 0)
					{
						break;
					}
				}
			}
			// A sideboard larger than MaxSideboardCount is dropped entirely, not trimmed.
			SerializableDeck serializableDeck = new SerializableDeck
			{
				Attributes = new MutableAttributes(),
				DeckID = null,
				DeckLocked = null,
				Name = L.LT("deckbuilder.importeddeck.name"),
				Piles = new Dictionary<string, ArchetypeID[]>
				{
					{
						"GeneralPile",
						mainPile.ToArray()
					},
					{
						"SideboardPile",
						(sideboardPile.Count <= DeckConstants.Default.MaxSideboardCount) ? sideboardPile.ToArray() : new ArchetypeID[0]
					}
				}
			};
			// Turns each pile's ID array into per-archetype counts keyed by pile name, the shape
			// the validator takes.
			Dictionary<string, IDictionary<ArchetypeID, int>> pileCounts = new Dictionary<string, IDictionary<ArchetypeID, int>>();
			foreach (KeyValuePair<string, ArchetypeID[]> pile in serializableDeck.Piles)
			{
				Dictionary<ArchetypeID, int> counts = new Dictionary<ArchetypeID, int>();
				pileCounts.Add(pile.Key, counts);
				ArchetypeID[] pileCards = pile.Value;
				foreach (ArchetypeID archetypeID in pileCards)
				{
					counts.TryGetValue(archetypeID, out var existing);
					counts[archetypeID] = existing + 1;
				}
			}
			List<ValidationError> validationErrors = new List<ValidationError>();
			// Only a passing deck is created and marked succeeded. On failure, a prompt appears
			// only when errors were listed.
			if (DeckValidationFactory.GetImportValidator().Validate(pileCounts, validationErrors))
			{
				ImportedDeck = PhoenixDecks.Create(serializableDeck);
				Succeeded = true;
			}
			else if (validationErrors.Count > 0)
			{
				displayValidationFailureReasons(validationErrors);
			}
		}

		/// <summary>
		/// Puts each error's display text on its own line under a localized body and shows it in an
		/// OK prompt for the logged-in session.
		/// </summary>
		private void displayValidationFailureReasons(List<ValidationError> validationErrors)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (ValidationError validationError in validationErrors)
			{
				stringBuilder.Append("\n" + validationError.Error.DisplayText);
			}
			string text = L.LT("deckimport.validationfailed.header");
			string text2 = L.LT("deckimport.validationfailed.errors.body") + stringBuilder;
			CommandUtil.Execute(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(text2, text)));
		}

		/// <summary>
		/// Drops hidden and Special-rarity archetypes, but mana cards stay either way. Removal runs
		/// after the loop because the list cannot change while being enumerated.
		/// </summary>
		private void removeInvalidCardsForImport(List<ArchetypeComponent> archetypeList)
		{
			HashSet<ArchetypeComponent> toRemove = new HashSet<ArchetypeComponent>();
			foreach (ArchetypeComponent archetype in archetypeList)
			{
				CardTypeData cardData = archetype.GetOne<CardTypeData>();
				bool isHidden = ArchetypeUtil.IsHidden(archetype);
				Rarities? rarity = cardData.Rarity;
				bool isSpecial = rarity.HasValue && rarity.GetValueOrDefault() == Rarities.Special && rarity.HasValue;
				if (isHidden || isSpecial)
				{
					if (!cardData.IsMana)
					{
						toRemove.Add(archetype);
					}
				}
			}
			foreach (ArchetypeComponent item in toRemove)
			{
				archetypeList.Remove(item);
			}
		}

		private CardExportKey convertSet0Card(CardExportKey currentKey)
		{
			if (currentKey.SetNumber == 0)
			{
				return new CardExportKey(1, currentKey.CardNumber);
			}
			return currentKey;
		}

		private CardExportKey getExportKeyFallback(CardExportKey exportKey)
		{
			if (exportKeyFallbacks.TryGetValue(exportKey, out var fallback))
			{
				return fallback;
			}
			return exportKey;
		}

		/// <summary>
		/// Uses CardTypeData's own ordering; the import loop reads this order from the end.
		/// </summary>
		public int SortArchetypesForImport(ArchetypeComponent left, ArchetypeComponent right)
		{
			CardTypeData leftData = left.GetOne<CardTypeData>();
			CardTypeData rightData = right.GetOne<CardTypeData>();
			return leftData.CompareTo(rightData);
		}
	}
}
