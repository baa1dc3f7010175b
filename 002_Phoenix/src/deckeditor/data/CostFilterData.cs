/*
 * Filters cards by cost in the deck editor. With no costs selected every card passes. Otherwise a
 * card passes only if its cost is selected, and avatar-type cards never pass.
 */
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.data.deck.validation;
using phoenix.enums;
using phoenix.DeckEditor.composition.components;
using phoenix.DeckEditor;
using phoenix.UI.itemlist;
using UnityEngine;
using deckeditor.data;
using solnerex.core.collection;

namespace deckeditor.data
{
    public sealed class CostFilterData : EnumFilterData<int>
    {
        public CostFilterData() : base(System.Collections.Generic.EqualityComparer<int>.Default) {}
        public override bool Matches(phoenix.data.PhoenixCardArchetype card)
        {
            var matchedAll = true;
            if (SelectedValues.Count > 0)
            {
                var cardtype = card.CardTypeData;
                // Avatar cards have no cost bucket, so they are excluded whenever a cost filter is
                // active.
                bool isAvatarCard = DeckbuilderUtil.IsAvatarType(cardtype.CardType);
                if(isAvatarCard)
                {
                    matchedAll = false;
                }
                else{
                    var cost = card.GetOne<CardCostData>().Cost;
                    // Every cost of 6 or more shares the value 6, so a cost-8 card matches only
                    // when 6 is selected.
                    if (cost >= 6)
                    {
                        matchedAll = SelectedValues.Contains(6);
                    }
                    else
                    {
                        matchedAll = SelectedValues.Contains(cost);
                    }
                }
            }
            return matchedAll;
        }
    }
}
