using solnerex.core.archetypes;
using solnerex.core.deck;
using solnerex.core.localization;
using System.Collections.Generic;

namespace phoenix.data.draft.messages
{

	/// <summary>
	/// Represents metadata about a deck being edited by the player.
	/// </summary>
	public class DraftDeck
	{
		/// <summary>
		/// The user provided name for this deck.
		/// </summary>
		[JsonFx.Json.JsonName("name")]
		public LocalizableText Name;

		/// <summary>
		/// The unique ID for this deck (if it exists on the server).
		/// </summary>
		[JsonFx.Json.JsonName("deckID")]
		public DeckID DeckID;

		/// <summary>
		/// Each pile name maps to an array of archetype IDs, not to the count dictionaries the
		/// editor uses.
		/// </summary>
		[JsonFx.Json.JsonName("piles")]
		public Dictionary<string, ArchetypeID[]> Piles;

		[JsonFx.Json.JsonName("isValid")]
		public bool IsValid;
	}
}
