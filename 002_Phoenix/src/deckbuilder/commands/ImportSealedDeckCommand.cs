/*
 * Searches the given decks for the first one whose tag list contains the target tag, copies its
 * piles with the sideboard emptied, and builds a new deck under the stored name. Decks with no
 * tags are skipped. Succeeded tells the caller whether any deck matched.
 */
using System.Collections;
using solnerex.core.archetypes;
using solnerex.core.deck;
using phoenix.attributes;

namespace deckbuilder.commands {
	public class ImportSealedDeckCommand:ImportDeckCommand {
		private string nameLoc;
		private Decks decks;
		private string targetTag = string.Empty;

		public ImportSealedDeckCommand(Decks decks, string targetTag, string nameLoc) {
			this.decks = decks;
			this.targetTag = targetTag;
			this.nameLoc = nameLoc;
		}

		protected override IEnumerator execute() {
			foreach (DeckComponent deck in this.decks.All.Values) {
				string[] tags = phoenix.match.Utils.GetAttribute<string[]>(deck, PhoenixAttributes.DeckTags).Value;
				if (tags != null) {
					foreach (string tag in tags) {
						if (tag == this.targetTag) {
							SerializableDeck serializableDeck = deck.ToSerializableDeck();
							// Only an existing sideboard pile is cleared, so a deck without one
							// gets none added.
							if (serializableDeck.Piles.ContainsKey("SideboardPile")) {
								serializableDeck.Piles["SideboardPile"] = new ArchetypeID[0];
							}
							this.ImportedDeck = PhoenixDecks.Create(new SerializableDeck { Name = this.nameLoc, Piles = serializableDeck.Piles });
							this.Succeeded = true;
							yield break;
						}
					}
				}
			}
			// Reached only when no deck carries the target tag; this run leaves ImportedDeck
			// unassigned.
			this.Succeeded = false;
		}
	}
}
