/*
 * Reveals pack cards in rarity order, Common through Weekly, pausing after each card and after
 * each rarity group.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using solnerex.core.commands;

using phoenix.enums;
using phoenix.data.Cards;
using phoenix.commerce.data;

public class RevealAllCards : Command
{
    private IEnumerable<RevealPackCard> cards;
    private float revealStagger;
    private float delayBetweenRevealGroups;

    public RevealAllCards( IEnumerable< RevealPackCard > cards , float revealStagger , float delayBetweenRevealGroups )
    {
        this.cards = cards;
        this.delayBetweenRevealGroups = delayBetweenRevealGroups;
        this.revealStagger = revealStagger;
    }

    protected override IEnumerator execute()
    {
        // Cards whose rarity is null or outside these five are never revealed; each filter is lazy
        // and reads the cards when its group starts.
        foreach( var stack in new List< IEnumerable< RevealPackCard > >() {
                cards.Where(x => x.Card.GetOne<CardTypeData>().Rarity == Rarities.Common),
                cards.Where(x => x.Card.GetOne<CardTypeData>().Rarity == Rarities.Uncommon),
                cards.Where(x => x.Card.GetOne<CardTypeData>().Rarity == Rarities.Rare),
                cards.Where(x => x.Card.GetOne<CardTypeData>().Rarity == Rarities.Legendary),
                cards.Where(x => x.Card.GetOne<CardTypeData>().Rarity == Rarities.Weekly)
        } )
        {
            var startGroup = Time.time;

            foreach( var card in stack )
            {
                var startSingle = Time.time;
                card.Reveal();

                while( Time.time < startSingle + this.revealStagger )
                {
                    yield return null;
                }
            }

            // The group delay counts from the group's start, so it includes the per-card waits.
            // Example: three cards at 0.2 stagger with a 1.0 delay wait 0.6, then 0.4 more; an
            // empty group still waits the full 1.0.
            while( Time.time < startGroup + delayBetweenRevealGroups )
            {
                yield return null;
            }
        }
    }
}
