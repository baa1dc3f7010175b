/*
 * Sends one delete request for a deck over the session and, as a coroutine, yields once per frame
 * until a reply or a disconnect clears the shared waiting flag. Only a confirmation for this deck
 * sets Success and removes the deck from Decks when a Decks is found.
 */
using System;
using System.Collections;
using solnerex.core.commands;
using solnerex.core.deck.messages;
using solnerex.core.deck.messages.outgoing;
using solnerex.core.session;

namespace solnerex.core.deck.commands
{
    /// Deletes one of the player's decks on the game server; once the server confirms, it leaves the player's Decks.
    public class DeleteDeckFromServer : Command
    {
        private readonly DeckID deckID;
        private bool waiting;

        public DeleteDeckFromServer(DeckID deckID)
        {
            if (deckID == null)
            {
                throw new ArgumentNullException("deckID");
            }
            this.deckID = deckID;
        }

        public bool Success { get; private set; }

        protected override IEnumerator execute()
        {
            var session = Finder.FindOrThrow<SessionProvider>();
            session.AddListener<DeckDeleted>(handle);
            session.AddListener<DeleteDeckFailed>(refused);
            session.AddListener<SessionProvider.Disconnected>(disconnected);
            // Raised before the request goes out. Any of the three handlers lowers it, which ends
            // the loop below.
            waiting = true;
            session.Write(new DeleteDeck(deckID));
            while (waiting)
            {
                yield return null;
            }
            // Unsubscribing once the wait ends keeps later messages from reaching this finished
            // command.
            session.RemoveListener<DeckDeleted>(handle);
            session.RemoveListener<DeleteDeckFailed>(refused);
            session.RemoveListener<SessionProvider.Disconnected>(disconnected);
        }

        private void handle(DeckDeleted msg)
        {
            // A confirmation for another deck is ignored, and the wait goes on.
            if (msg.DeckID != deckID)
            {
                return;
            }
            Decks decks;
            if (Finder.TryFind(out decks))
            {
                decks.Remove(deckID);
            }
            Success = true;
            waiting = false;
        }

        private void refused(DeleteDeckFailed msg)
        {
            // A refusal ends the wait and leaves Success false.
            waiting = false;
        }

        private void disconnected(SessionProvider.Disconnected msg)
        {
            // Losing the connection also ends the wait with Success false, so execute does not
            // keep yielding with no reply to come.
            waiting = false;
        }
    }
}
