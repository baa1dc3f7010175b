using System.Collections;
using System.Collections.Generic;
using solnerex.core.archetypes;

namespace solnerex.core.deck
{
    /// One pile of a deck: how many copies of each archetype it holds, in the order they first appear.
    public class Pile : IEnumerable<KeyValuePair<ArchetypeID, int>>
    {
        readonly List<ArchetypeID> order = new List<ArchetypeID>();
        readonly Dictionary<ArchetypeID, int> counts = new Dictionary<ArchetypeID, int>();

        public Pile(IEnumerable<ArchetypeID> cards)
        {
            foreach (var card in cards ?? new ArchetypeID[0])
            {
                int count;
                if (!counts.TryGetValue(card, out count)) order.Add(card);
                counts[card] = count + 1;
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
            foreach (var id in order)
            {
                for (var i = 0; i < counts[id]; i++) cards.Add(id);
            }
            return cards.ToArray();
        }

        public IEnumerator<KeyValuePair<ArchetypeID, int>> GetEnumerator()
        {
            foreach (var id in order) yield return new KeyValuePair<ArchetypeID, int>(id, counts[id]);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
