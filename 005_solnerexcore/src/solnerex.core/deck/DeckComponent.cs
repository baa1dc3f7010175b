/*
 * Holds one deck's server data (id, name, piles and lock) together with its attributes, and gives
 * a single Version for both. UpdateWith takes a newer SerializableDeck from the server and counts
 * the update; ToSerializableDeck turns the deck back into the server's form, expanding each pile
 * to a copy per card. Attribute changes reach Version with no call here, because Version adds up
 * the attribute versions.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.deck
{
    /// The data component of a deck: its id, name, piles, lock and attributes; the game's deck data sit beside it.
    public class DeckComponent : DataComponent, IHasAttributes, IVersionedModel, IEnumerable<IAttribute>
    {
        readonly MutableAttributes attributes;
        /// <summary>
        /// Counts UpdateWith calls only; attribute changes are counted by the attributes
        /// themselves.
        /// </summary>
        ulong updates;

        public DeckComponent(DeckID deckID, string name, IDictionary<string, Pile> piles, bool? deckLocked, MutableAttributes attributes)
        {
            DeckID = deckID;
            Name = name;
            Piles = piles;
            DeckLocked = deckLocked;
            // A null set becomes an empty one, so Version, enumeration and lookups work.
            this.attributes = attributes ?? new MutableAttributes();
        }

        public DeckID DeckID { get; private set; }

        public string Name { get; private set; }

        public IDictionary<string, Pile> Piles { get; private set; }

        public bool? DeckLocked { get; private set; }

        public ulong Version
        {
            get
            {
                ulong version = updates;
                // With updates at 2 and two attributes at Versions 1 and 3, Version is 6; a rise
                // in any term raises the sum.
                foreach (var attribute in attributes) version += attribute.Version;
                return version;
            }
        }

        public MutableAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return attributes.GetAttribute(definition);
        }

        IAttribute<T> IHasAttributes.GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return GetAttribute(definition);
        }

        /// Takes up the server's newer copy of the deck: its name, piles and lock.
        public void UpdateWith(SerializableDeck deck)
        {
            Name = deck.Name;
            // Rebuilt from the serialized piles; a deck with null Piles gets an empty set of
            // piles.
            Piles = Pile.GetPiles(deck);
            DeckLocked = deck.DeckLocked;
            // Counted even when the server's name, piles and lock equal those held.
            updates++;
        }

        /// The deck as the server takes it back.
        public SerializableDeck ToSerializableDeck()
        {
            var deck = new SerializableDeck { DeckID = DeckID, Name = Name, DeckLocked = DeckLocked, Attributes = new MutableAttributes(attributes) };
            // Each pile becomes a copy per card: a pile holding A twice and B once gives A, A, B.
            foreach (var pile in Piles) deck.Piles[pile.Key] = pile.Value.ToArray();
            return deck;
        }

        public IEnumerator<IAttribute> GetEnumerator()
        {
            return attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public static implicit operator ReadOnlyAttributes(DeckComponent deck)
        {
            return deck.attributes;
        }

        /// <summary>
        /// Type name, id and name, for logs.
        /// </summary>
        public override string ToString() { return GetType().Name + " " + DeckID + " " + Name; }
    }
}
