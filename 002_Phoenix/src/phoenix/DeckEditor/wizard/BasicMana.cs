using System.Collections.Generic;
using System.Linq;
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.enums;

namespace phoenix.DeckEditor.wizard
{
    /// The basic power cards of the catalogue by colour, common and premium apart.
    public class BasicMana
    {
        public readonly Dictionary<Colors, List<ArchetypeID>> NonPremium = new Dictionary<Colors, List<ArchetypeID>>(ColorsComparer.Default);
        public readonly Dictionary<Colors, List<ArchetypeID>> Premium = new Dictionary<Colors, List<ArchetypeID>>(ColorsComparer.Default);

        public BasicMana()
        {
            foreach (var kvp in Archetypes.Find().All)
            {
                var card = kvp.Value as PhoenixCardArchetype;
                // Skips non-free-mana cards and colourless ones, so First() below always has a
                // colour to read.
                if (card == null || !card.CardTypeData.IsFreeMana || !card.CardColorsData.Any())
                {
                    continue;
                }
                var lookup = card.CardTypeData.IsPremium ? Premium : NonPremium;
                // A card with several colours is listed only under its first colour.
                var color = card.CardColorsData.First();
                List<ArchetypeID> ids;
                // Lists are made on first use, so a colour with no basic cards has no key at all.
                if (!lookup.TryGetValue(color, out ids))
                {
                    lookup[color] = ids = new List<ArchetypeID>();
                }
                ids.Add(kvp.Key);
            }
        }
    }
}
