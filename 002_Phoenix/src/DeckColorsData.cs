/*
 * Gives a deck's main colours as its enumeration and its partial colours as a list, both counted
 * by DeckUtil from the deck's GeneralPile and cached until the deck or the archetypes change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using phoenix.enums;

/// A deck's colours from the cards of its main pile: the main ones (enumerated) and the partial ones, as DeckUtil counts them.
public class DeckColorsData : VersionedDataComponent, IEnumerable<Colors>
{
    Tuple<List<Colors>, List<Colors>> colors;
    ulong countedArchetypes;

    public override ulong Version
    {
        // Adds the deck's and archetypes' versions to its own, so subscribers see a change when
        // either moves.
        get { return base.Version + GetOne<DeckComponent>().Version + Finder.FindOrThrow<Archetypes>().Version; }
    }

    public List<Colors> PartialColors
    {
        get { return count().Item2; }
    }

    public IEnumerator<Colors> GetEnumerator()
    {
        return count().Item1.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    Tuple<List<Colors>, List<Colors>> count()
    {
        var archetypes = Finder.FindOrThrow<Archetypes>();
        ulong counted = archetypes.Version + GetOne<DeckComponent>().Version;
        // The cache key is the sum of both versions: archetypes at 5 and deck at 3 give 8, and a
        // rise in either triggers a recount.
        if (colors == null || countedArchetypes != counted)
        {
            Pile deck;
            GetOne<DeckComponent>().Piles.TryGetValue("GeneralPile", out deck);
            // A deck without a GeneralPile counts as an empty pile.
            colors = DeckUtil.GetColorsForDeck(deck ?? new Pile(null));
            countedArchetypes = counted;
        }
        return colors;
    }
}
