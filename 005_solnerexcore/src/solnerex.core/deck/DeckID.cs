/*
 * Wraps a Guid as a deck id with value equality: two DeckID objects holding the same Guid are
 * equal, hash alike and compare equal with ==, so they work as dictionary keys such as those of
 * Decks.All.
 */
using System;

namespace solnerex.core.deck
{
    /// The id of a player's deck: a GUID.
    public class DeckID
    {
        readonly Guid id;

        public DeckID(string id)
        {
            // Guid.Parse throws ArgumentNullException on null and FormatException on text that is
            // not a GUID.
            this.id = Guid.Parse(id);
        }

        public DeckID(Guid id)
        {
            this.id = id;
        }

        public override string ToString() { return id.ToString(); }
        public override bool Equals(object obj) { return obj is DeckID other && other.id == id; }
        public override int GetHashCode() { return id.GetHashCode(); }

        /// <summary>
        /// ReferenceEquals keeps the null checks from calling this operator again; two nulls are
        /// equal, and null against a DeckID is not.
        /// </summary>
        public static bool operator ==(DeckID a, DeckID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(DeckID a, DeckID b) { return !(a == b); }
    }
}
