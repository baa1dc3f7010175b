/*
 * Supplies the Decks provider from the game server. Update asks on each frame until a request has
 * gone out, and Request sends GetDecks only once the session is initialized. Each DeckList reply
 * is filtered by keepsDeck, built with the factory and handed to Decks.Set, replacing every deck
 * held. A disconnect clears the decks and resets the request flag, so the next Update asks again.
 */
using System;
using System.Collections.Generic;
using solnerex.core.deck.messages.incoming;
using solnerex.core.session;

namespace solnerex.core.deck
{
    /// Loads the player's decks from the game server once the session is up (those keepsDeck passes, all when it is null),
    /// building each with the factory.
    public class WargDecksSource : IDecksSource
    {
        readonly SessionProvider session;
        readonly Func<SerializableDeck, bool> keepsDeck;
        Decks decks;
        bool requested;

        public WargDecksSource(SessionProvider session, IDeckFactory factory, Func<SerializableDeck, bool> keepsDeck)
        {
            this.session = session;
            this.keepsDeck = keepsDeck;
            Factory = factory;
            // Listening starts at construction, so a DeckList arriving before this source has
            // asked is handled too.
            session.AddListener<DeckList>(received);
            session.AddListener<SessionProvider.Disconnected>(disconnected);
        }

        public IDeckFactory Factory { get; private set; }

        public void Update()
        {
            if (!requested) Request();
        }

        public void Request()
        {
            // While the session is not up, requested stays false and Update retries next frame.
            if (!session.Initialized) return;
            requested = true;
            // FindOrThrow throws if no Decks provider can be found.
            decks = Finder.FindOrThrow<Decks>();
            session.WriteSimpleMessage("GetDecks");
        }

        void received(DeckList message)
        {
            // A reply can come before any request from this source, so the provider may still have
            // to be found here.
            if (decks == null) decks = Finder.FindOrThrow<Decks>();
            var built = new List<DeckComponent>();
            // A reply with no deck list counts as an empty one: Decks is emptied but still marked
            // initialized.
            foreach (var deck in message.Decks ?? new SerializableDeck[0])
            {
                if (keepsDeck == null || keepsDeck(deck)) built.Add(Factory.Create(deck));
            }
            decks.Set(built);
        }

        void disconnected(SessionProvider.Disconnected message)
        {
            // Cleared so that Update sends a new request once the session is back.
            requested = false;
            if (decks != null) decks.Clear();
        }
    }
}
