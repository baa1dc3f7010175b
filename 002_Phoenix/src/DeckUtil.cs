/*
 * Helpers that return copies of deck card-count dictionaries with cards added, turn named piles
 * into plain count maps, and work out a deck's primary and secondary colors. The add helpers build
 * new dictionaries instead of changing the caller's. GetColorsForDeck looks up each archetype in
 * the Archetypes registry found through Finder and adds card counts to each non-colorless color.
 * It then splits the colors by ColorThreshold.
 */
using deckeditor.data;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.deck;
using phoenix.data;
using phoenix;
using System.Collections.Generic;
using phoenix.data.deck.validation;
using System.Linq;
using phoenix.data.Cards;
using solnerex.core.data.composition;
using phoenix.deckEditor;
using phoenix.enums;
using System;

public static class DeckUtil
{
    /// <summary>
    /// A color whose card total is at or above this value is primary; a total from 1 to 9 makes it
    /// secondary.
    /// </summary>
    private static readonly int ColorThreshold = 10;

    /// <summary>
    /// Copies the deck and adds count to the archetype's entry; a missing key counts as zero, so
    /// {A:2} plus 1 gives {A:3} and {} gives {A:1}.
    /// </summary>
    public static IDictionary<ArchetypeID, int> WithCard(this IDictionary<ArchetypeID, int> deck, ArchetypeID archetypeID, int count = 1)
    {
        var returnValue = new Dictionary<ArchetypeID, int>(deck);

        int curVal;
        returnValue.TryGetValue(archetypeID, out curVal);
        returnValue[archetypeID] = curVal + count;

        return returnValue;
    }

    public static IDictionary<string, IDictionary<ArchetypeID, int>> StripPileSpecification(this IDictionary<string, solnerex.core.deck.Pile> stringToPile)
    {
        var retVal = new Dictionary<string,IDictionary<ArchetypeID, int>>();
        foreach (var kvp in stringToPile)
        {
            retVal.Add(kvp.Key, kvp.Value);
        }
        return retVal;
    }

    /// <summary>
    /// The outer map is new, but only the named pile's inner dictionary is cloned; the other piles
    /// are shared with the caller. Cloning the target pile first lets WithCardInDeckInternal change
    /// it in place without touching the input deck.
    /// </summary>
    public static IDictionary<string, IDictionary<ArchetypeID, int>> WithCardInDeck(
        this IDictionary<string, IDictionary<ArchetypeID, int>> deck, string pile, ArchetypeID archetypeID, int count = 1)
    {
        var returnValue = new Dictionary<string, IDictionary<ArchetypeID, int>>(deck.Count);

        foreach (var kvp in deck)
        {
            returnValue.Add(kvp.Key, kvp.Key == pile ? new Dictionary<ArchetypeID, int>(kvp.Value) : kvp.Value);
        }

        return returnValue.WithCardInDeckInternal(pile, archetypeID, count);
    }

    private static IDictionary<string, IDictionary<ArchetypeID, int>> WithCardInDeckInternal(
        this IDictionary<string, IDictionary<ArchetypeID, int>> deck, string pile, ArchetypeID archetypeID, int count)
    {
        IDictionary<ArchetypeID, int> pileDict;

        // A pile name that is not in the deck gets a new empty pile, which then holds only this
        // card.
        if (!deck.TryGetValue(pile, out pileDict))
        {
            pileDict = new Dictionary<ArchetypeID, int>();
            deck.Add(pile, pileDict);
        }

        int curVal;
        pileDict.TryGetValue(archetypeID, out curVal);
        pileDict[archetypeID] = curVal + count;

        return deck;
    }

    /// <summary>
    /// ToDictionary throws if two stacks share an archetype ID.
    /// </summary>
    public static Tuple<List<Colors>,List<Colors>> GetColorsForDeck(List<ArchetypeStack> stacks)
    {
        return GetColorsForDeck(stacks.ToDictionary(s => s.Archetype.ArchetypeID, s => s.Count));
    }

    /// <summary>
    /// Example: 12 red cards and 3 blue cards give red as primary and blue as secondary. A
    /// two-color card with 4 copies adds 4 to both colors, and a color with no cards is in neither
    /// list.
    /// </summary>
    public static Tuple<List<Colors>,List<Colors>> GetColorsForDeck(IDictionary<ArchetypeID, int> cardCounts)
    {
        var archetypes = Finder.FindOrThrow<Archetypes>();
        Dictionary<Colors, int> colorCounts = new Dictionary<Colors, int>(ColorsComparer.Default);
        foreach (var col in EnumUtil.Values<Colors>())
        {
            colorCounts.Add(col, 0);
        }
        foreach (var id in cardCounts.Keys)
        {

            ArchetypeComponent archTot;
            if (archetypes.All.TryGetValue(id, out archTot))
            {
                var arch = (PhoenixCardArchetype)archTot;

                // Power cards and types rejected by DeckbuilderUtil.IsCardType add no color, and
                // IDs not in the registry are skipped.
                if (arch.CardTypeData.CardType != CardTypes.Power && DeckbuilderUtil.IsCardType(arch.CardTypeData.CardType))
                {
                    foreach (var col in arch.CardColorsData)
                    {
                        if (col == Colors.Colorless)
                        {
                            continue;
                        }
                        colorCounts[col] += cardCounts[id];
                    }
                }
            }
        }
        var primaryColors = colorCounts.Where(x => x.Value >= ColorThreshold).Select(x => x.Key).ToList();
        var secondaryColors = colorCounts.Where(x => x.Value < ColorThreshold && x.Value > 0).Select(x => x.Key).ToList();

        primaryColors.Sort();
        secondaryColors.Sort();

        return new Tuple<List<Colors>, List<Colors>>(primaryColors, secondaryColors);
    }
}
