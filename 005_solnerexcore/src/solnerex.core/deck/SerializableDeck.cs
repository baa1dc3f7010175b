using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.archetypes;
using solnerex.core.attributes;

namespace solnerex.core.deck
{
    /// A deck as the server sends and takes it: id, name, the archetype ids of each pile (a copy per card), lock and attributes.
    public class SerializableDeck
    {
        [JsonName("deckID")]
        public DeckID DeckID;

        [JsonName("name")]
        public string Name;

        [JsonName("piles")]
        public Dictionary<string, ArchetypeID[]> Piles = new Dictionary<string, ArchetypeID[]>();

        [JsonName("deckLocked")]
        public bool? DeckLocked;

        [JsonName("attributes")]
        public MutableAttributes Attributes = new MutableAttributes();
    }
}
