/*
 * Builds an editable snapshot of a deck's main pile, keyed by card archetype, with a name, a
 * favorite flag and a card count whose setters mark the model dirty. The constructor resolves each
 * entry of the general pile through the archetype registry and merges repeated entries into a
 * CountData count. AsSerializableDeck expands those counts back into a flat ID list. Version adds
 * the card map's version to the model's own. Colors recomputes the deck's color set only when the
 * card map's version has changed since the last read.
 */
using System.Collections.Generic;
using solnerex.core;
using phoenix.data;
using solnerex.core.deck;
using solnerex.core.data.composition;
using solnerex.core.archetypes;

using phoenix.enums;
using phoenix.data.Cards;
using phoenix.match;


namespace deckbuilder
{
    public class DeckInProgress : VersionedModel 
    {
        public readonly DeckConstants Constraints;
        private readonly Archetypes archetypes;
        public readonly VersionedMap<ArchetypeID, DataComposition> Cards;
        private string _name;
        private bool _fav;
        private int _cardCount;


        /// <summary>
        /// Starts from an empty deck carrying NewDeckData, with Default constraints.
        /// </summary>
        public DeckInProgress() : this(null) { }


        private readonly HashSet<Colors> colors = new HashSet<Colors>(ColorsComparer.Default);
        /// <summary>
        /// Compared against Cards.Version; while the two match, Colors returns the previous set
        /// without rescanning.
        /// </summary>
        private ulong cachedColors;

        public DeckInProgress(DeckComponent deck)
        {
            var cards = new Dictionary<ArchetypeID, DataComposition>();
            DeckData = deck;
            if (DeckData == null) {
                DeckData = PhoenixDecks.GetEmpty();
                DeckData.Add(new NewDeckData());
                Constraints = DeckConstants.Default;
            } else {
                Constraints = DeckConstants.Default;

                Finder.TryFind(out archetypes);
                Name = DeckData.Name;
                Pile pile;
                if (DeckData.Piles.TryGetValue(DeckConstants.GENERAL_PILE, out pile)) {
                    foreach (var id in pile) {
                        ArchetypeComponent archetype;
                        // Cards missing from the archetype registry are logged and left out, so
                        // the loaded map can hold fewer cards than the pile.
                        if (archetypes.All.TryGetValue(id.Key, out archetype)) {
                            // The first copy stores the archetype's composition as is. A repeat
                            // adds CountData(1) if none exists and then increments it, so two
                            // copies end at a count of 2 and three at 3.
                            if (!cards.ContainsKey(id.Key)) {
                                cards[id.Key] = archetype.Composition;
                            } else {
                                if (!cards[id.Key].Has<CountData>()) {
                                    cards[id.Key].Add(new CountData(1));
                                }
                                var countData = cards[id.Key].GetOne<CountData>();
                                countData.SetCount(countData.Count + 1);
                            }
                        } else {
                            UnityEngine.Debug.LogErrorFormat("Deck {0} contains unfound archetype {1}", DeckData.Name, id.Key);
                        }
                    }
                }
            }

            Cards = new VersionedMap<ArchetypeID, DataComposition>(cards);
        }

        public SerializableDeck AsSerializableDeck() 
        {
            var serializableDeck = new SerializableDeck();
            serializableDeck.Name = Name;

            // Only the general pile is written here; sideboard, avatar and the favorite flag are
            // not included, and the attributes are left empty.
            serializableDeck.DeckID = DeckData == null ? null : DeckData.DeckID;
            serializableDeck.Piles = new Dictionary<string, ArchetypeID[]>();
            serializableDeck.Piles[DeckConstants.GENERAL_PILE] = cardsAsIdArray();

            serializableDeck.Attributes = new solnerex.core.attributes.MutableAttributes();

            return serializableDeck;
        }
        
        private ArchetypeID[] cardsAsIdArray() {
            var array = new List<ArchetypeID>();
            foreach (var kvp in Cards) {
                // An entry without CountData counts as one copy, and the CountData(1) is attached
                // so later reads find it. Counts {A:2, B:1} produce [A, A, B].
                if (!kvp.Value.Has<CountData>()) {
                    kvp.Value.Add(new CountData(1));
                }
                var countData = kvp.Value.GetOne<CountData>();
                for (int i=0;i<countData.Count;i++) {
                    array.Add(kvp.Key);
                }
            }
            return array.ToArray();
        }


        public DeckComponent DeckData { get; private set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    markDirty();
                }
            }
        }

        public bool Favorite
        {
            get { return _fav; }
            // Unlike Name and CardCount, this setter marks the model dirty even when the value is
            // unchanged.
            set { _fav = value; markDirty(); }
        }

        public override ulong Version
        {
            get { return base.Version + Cards.Version; }
        }

        public int CardCount
        {
            get { return _cardCount; }
            set
            {
                if (_cardCount != value)
                {
                    _cardCount = value;
                    markDirty();
                }
            }
        }

        public ICollection<Colors> Colors
        {
            get
            {
                updateColors();
                return colors;
            }
        }

        private void updateColors()
        {
            if (cachedColors != Cards.Version)
            {
                cachedColors = Cards.Version;
                colors.Clear();
                for (int i = 0; i < Cards.Values.Count; i++)
                {
                    var comp = Cards.Values[i];
                    var colorData = comp.GetOne<ColorsData>();
                    var type = comp.GetOne<CardTypeData>().CardType;

                    // Only entries whose card type passes IsCardType contribute colors, and
                    // Colorless is never added, so a deck of only colorless cards reports an empty
                    // set.
                    if (DeckbuilderUtil.IsCardType(type))
                    {
                        foreach (var color in colorData)
                        {
                            if (color != phoenix.enums.Colors.Colorless)
                                colors.Add(color);
                        }
                    }
                }
            }
        }
    }
}
