using System.Collections.Generic;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.deck
{
    /// The player's decks by id (each the component of its data composition), as the source loads them.
    public class Decks : MonoBehaviour, IAsyncData, IVersionedModel
    {
        readonly Dictionary<DeckID, DeckComponent> all = new Dictionary<DeckID, DeckComponent>();
        IDecksSource source;

        public static Decks Find()
        {
            return Finder.FindOrThrow<Decks>();
        }

        public IDictionary<DeckID, DeckComponent> All { get { return all; } }

        public bool Initialized { get; private set; }

        public ulong Version { get; private set; }

        public void SetSource(IDecksSource source)
        {
            this.source = source;
            Clear();
            source.Request();
        }

        public void Request()
        {
            if (source != null) source.Request();
        }

        /// Builds a deck with the source's factory (a deck the player edits, or one of the server's).
        public DeckComponent Create(SerializableDeck deck)
        {
            if (source == null) throw new System.InvalidOperationException("The Decks have no source.");
            return source.Factory.Create(deck);
        }

        /// Takes the source's decks in place of those held; the provider is initialized from then on.
        public void Set(IEnumerable<DeckComponent> decks)
        {
            all.Clear();
            foreach (var deck in decks) all[deck.DeckID] = deck;
            Initialized = true;
            Version++;
        }

        /// Takes a deck the server saved, in place of the one of its id.
        public void Put(DeckComponent deck)
        {
            all[deck.DeckID] = deck;
            Version++;
        }

        /// Forgets a deck the server deleted.
        public void Remove(DeckID deckID)
        {
            if (all.Remove(deckID)) Version++;
        }

        public void Clear()
        {
            all.Clear();
            Initialized = false;
            Version++;
        }

        void Update()
        {
            if (source != null) source.Update();
        }
    }
}
