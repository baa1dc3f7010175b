/*
 * Sends a deck to the game server and keeps the command open until the server answers with
 * DeckSaved or DeckSaveFailed, or the session disconnects. execute registers the three handlers,
 * writes a SaveDeck message and then waits one frame at a time on the waiting flag. Whichever
 * handler fires first records the outcome and clears the flag, after which the handlers are
 * removed. A successful save also puts the returned deck into the player's Decks when that
 * provider can be found.
 */
using System;
using System.Collections;
using solnerex.core.commands;
using solnerex.core.deck.messages;
using solnerex.core.deck.messages.outgoing;
using solnerex.core.session;

namespace solnerex.core.deck.commands
{
    /// Saves a deck on the game server and waits for its answer; the saved deck takes its place among the player's Decks.
    public class SaveDeckToServer : Command
    {
        private readonly SerializableDeck deckToSave;
        private SessionProvider session;
        private bool waiting;

        public SaveDeckToServer(SerializableDeck deck)
        {
            if (deck == null)
            {
                throw new ArgumentNullException("deck");
            }
            deckToSave = deck;
        }

        public bool Success { get; private set; }

        /// The deck as the server saved it (with its id), else as it was sent.
        public SerializableDeck SavedDeck { get; private set; }

        public DeckValidationResult[] Validation { get; private set; }

        protected override IEnumerator execute()
        {
            session = Finder.FindOrThrow<SessionProvider>();
            session.AddListener<DeckSaved>(handle);
            session.AddListener<DeckSaveFailed>(handle);
            session.AddListener<SessionProvider.Disconnected>(handle);
            // Set before sending, so after a failure or a disconnect SavedDeck still holds the
            // deck as it was sent.
            SavedDeck = deckToSave;
            // Raised before Write, so the flag is already set whenever a handler clears it.
            waiting = true;
            session.Write(new SaveDeck(deckToSave));
            while (waiting)
            {
                yield return null;
            }
            session.RemoveListener<DeckSaved>(handle);
            session.RemoveListener<DeckSaveFailed>(handle);
            session.RemoveListener<SessionProvider.Disconnected>(handle);
        }

        private void handle(DeckSaved msg)
        {
            SavedDeck = msg.Deck;
            Validation = msg.Validation;
            Decks decks;
            // Decks is optional: without it the save still counts as a success, and only the local
            // list is left as it was.
            if (Finder.TryFind(out decks))
            {
                decks.Put(decks.Create(msg.Deck));
            }
            Success = true;
            waiting = false;
        }

        private void handle(DeckSaveFailed msg)
        {
            Success = false;
            waiting = false;
        }

        private void handle(SessionProvider.Disconnected msg)
        {
            Success = false;
            waiting = false;
        }
    }
}
