/*
 * Base for commands that build a deck, exposing the resulting deck and whether the import worked.
 */
using solnerex.core.commands;
using solnerex.core.deck;

namespace deckbuilder.commands {
	public abstract class ImportDeckCommand:Command {

		public DeckComponent ImportedDeck { get; protected set; }

		public bool Succeeded { get; protected set; }
	}
}
