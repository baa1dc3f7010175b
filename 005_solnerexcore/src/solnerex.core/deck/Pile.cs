using System.Collections.Generic;
using solnerex.core.archetypes;

namespace solnerex.core.deck
{
    /// One pile of a deck: how many copies of each archetype it holds, in the order they first appear.
    public class Pile : Dictionary<ArchetypeID, int>
    {
        public Pile(IEnumerable<ArchetypeID> cards)
        {
            foreach (var card in cards ?? new ArchetypeID[0])
            {
                int count;
                TryGetValue(card, out count);
                this[card] = count + 1;
            }
        }

        /// The piles of a serialized deck, by name.
        public static IDictionary<string, Pile> GetPiles(SerializableDeck deck)
        {
            var piles = new Dictionary<string, Pile>();
            if (deck.Piles != null)
            {
                foreach (var pile in deck.Piles) piles[pile.Key] = new Pile(pile.Value);
            }
            return piles;
        }

        /// Each card of the pile, a copy per count.
        public ArchetypeID[] ToArray()
        {
            var cards = new List<ArchetypeID>();
            foreach (var entry in this)
            {
                for (var i = 0; i < entry.Value; i++) cards.Add(entry.Key);
            }
            return cards.ToArray();
        }
    }
}
