/*
 * Renames the edited deck when another deck already uses its name, by appending the next free
 * number in parentheses. Names of all other decks are split into a base and a number, and the
 * highest number sharing this deck's base decides the suffix.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.deck;
using phoenix.deckeditor.data;
using phoenix.scenes;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System;

namespace phoenix.DeckEditor.exitFlow
{
	public class EnsureUniqueDeckName : Command
	{
		protected override IEnumerator execute()
		{
			var deckeditorScene = Finder.FindOrThrow<DeckEditScene>();
			DeckName deckName = deckeditorScene.Model.Composition.GetOne<deckeditor.data.DeckName>();
			Decks decks = Finder.FindOrThrow<Decks>();
			var names = decks.All.Values.Where(x => x.DeckID != deckeditorScene.Model.DeckID).Select(x => x.GetOne<DeckNameData>().Name);
           
			string newName;
			if (checkDuplicates(deckName.Name, names, out newName))
			{
				deckName.Name = newName;
			}
			yield break;
		}

		/// <summary>
		/// Returns true and sets nextAvailable only on a clash. Example: Aggro against Aggro and
		/// Aggro (2) finds base Aggro with highest 2, giving Aggro (3); Aggro (2) against only
		/// Aggro is no clash, since neither check matches the full name.
		/// </summary>
		private static bool checkDuplicates(string name, IEnumerable<string> names, out string nextAvailable)
		{
			KeyValuePair<string, int> checkName = getDuplicateIndex(name);

			nextAvailable = null;
			Dictionary<string, int> matchingKeys = new Dictionary<string, int>();
			foreach (string checkAgainst in names)
			{
				KeyValuePair<string, int> againstName = getDuplicateIndex(checkAgainst);
				if (againstName.Key == checkName.Key) // candidate
				{
					if (!matchingKeys.ContainsKey(againstName.Key))
					{
						matchingKeys.Add(againstName.Key, againstName.Value);
					}
					else
					{
						matchingKeys[againstName.Key] = Math.Max(matchingKeys[againstName.Key], againstName.Value);
					}
				}
			}
			
			// If either check passes, some other name shares this base, so the key lookup below
			// always finds an entry.
			bool hasDuplicates = matchingKeys.ContainsKey(name) || names.Contains(name);
			if (hasDuplicates)
			{
				int nextNumber = matchingKeys[checkName.Key];
				++nextNumber;

				nextAvailable = string.Format("{0} ({1})", checkName.Key, nextNumber);
			}

			return hasDuplicates;
		}

		/// <summary>
		/// A trailing (n) becomes the number and the rest, trimmed, the base; Deck (4) gives Deck
		/// and 4, and a name without a suffix counts as number 1.
		/// </summary>
		private static KeyValuePair<string, int> getDuplicateIndex(string name)
		{
			Regex duplicateRegex = new Regex(@"\(([0-9]+)\)$");

			if (duplicateRegex.IsMatch(name))
			{
				string fullSuffixMatch = duplicateRegex.Match(name).Groups[0].Value;
				int index = int.Parse(duplicateRegex.Match(name).Groups[1].Value);
				string baseName = name.Substring(0, name.Length - fullSuffixMatch.Length).TrimEnd();
				return new KeyValuePair<string, int>(baseName, index);
			}

			return new KeyValuePair<string, int>(name, 1);
		}
	}
}
