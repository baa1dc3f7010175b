/*
 * Sets the tooltip text of a buy or sell button for a pending card purchase. dirtyUpdate leaves
 * special cards alone and uses the enabled text when the operation is allowed. When it is not, the
 * current weekly card, or a card hung from a weekly pickup, gets the disabled text. Other cards
 * get the first reason that applies in this order: can't buy, can't sell, premium-only. If none
 * applies, the text stays the enabled one. The weekly check looks up the current weekly card
 * through WeeklyCardProvider and the archetype registry.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.ui.ugui.tooltips;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.dailyQuests.weeklyQuests;
using phoenix.enums;
using UnityEngine;
using solnerex.core.ids;
using phoenix.util;
using solnerex.core.collection;
using solnerex.core.localization;

namespace phoenix.commerce.renderers
{
    [RequireComponent(typeof(StringTooltipSource))]
    public sealed class WeeklyCardCommerceTooltip : VersionedSubscriber<PendingCommerceData>
    {
        
        [SerializeField]
        private Operation operation;
        [SerializeField]
        private string tooltipOnEnabled = string.Empty;
        [SerializeField]
        private string tooltipOnDisabled = string.Empty;
        
        private enum Operation
        {
            BuyButton,
            SellButton
        }
        
        protected override void dirtyUpdate()
        {
            Rarities? rarity = model.Composition.GetOne<CardTypeData>().Rarity;
            //special cards already have custom tooltips, don't need to deal with them here
            if (rarity.HasValue && rarity.Value == Rarities.Special)
            {
                // Returning early leaves whatever tooltip string was already set.
                return;
            }
            
            string tooltipText = tooltipOnEnabled;
            // && binds tighter than ||, so CanSell is only called for a sell button and CanBuy
            // only for a buy button.
            bool canPerformOperation = operation == Operation.BuyButton && model.CanBuy() || operation == Operation.SellButton && model.CanSell();
            if (!canPerformOperation)
            {
                if (shouldUseWeeklyCardSpecificTooltip())
                {
                    tooltipText = tooltipOnDisabled;
                }
                else
                {
                    bool cantBuyApplies = !model.CommerceData.PurchaseableAttributeValue && !string.IsNullOrEmpty(model.CommerceData.CantBuyReason);
                    
                    bool foundersOnlySubscriptionReason = model.CommerceData.OnlyPremiumBuySellIfMaxRegular;
                    
                    bool hasCantSellReasonProvided = !string.IsNullOrEmpty(model.CommerceData.CantSellReason);
                    // This is true whenever a sell reason is present, whatever
                    // SellableAttributeValue holds.
                    bool cantSellApplies = !model.CommerceData.SellableAttributeValue && hasCantSellReasonProvided || hasCantSellReasonProvided;
                    
                    // The order sets the priority: a buy reason wins over a sell reason, and the
                    // premium message is used only when neither applies.
                    if (cantBuyApplies)
                    {
                        tooltipText = model.CommerceData.CantBuyReason;
                    }
                    else if (cantSellApplies)
                    {
                        tooltipText = model.CommerceData.CantSellReason;
                    }
                    else if (foundersOnlySubscriptionReason)
                    {
                        tooltipText = L.LT("premiumcard.cantgainbeforeregular.reason");
                    }
                }
            }
            GetComponent<StringTooltipSource>().TooltipString = tooltipText;
        }
        
        /// <summary>
        /// Returns true only for a non-premium weekly-rarity card that is the current weekly card,
        /// or one of the hangers when the weekly item is a pickup.
        /// </summary>
        private bool shouldUseWeeklyCardSpecificTooltip()
        {
            Rarities? rarity = model.Composition.GetOne<CardTypeData>().Rarity;
            bool isWeeklyCard = rarity.HasValue && rarity.Value == Rarities.Weekly;
            bool isNotPremium = !model.CommerceData.IsPremium;
            //if the card is a weekly card and is not a premium card
            if (isWeeklyCard && isNotPremium)
            {
                bool isPickupHanger = false;
                
                var archetypes = Finder.FindOrThrow<Archetypes>();
                var weeklyCardProvider = Finder.FindOrThrow<WeeklyCardProvider>();
                
                // If the weekly archetype id is null or not in the registry, the method returns
                // false.
                var weeklyCardArchetype = weeklyCardProvider.GetWeeklyCard().ArchetypeID;
                ArchetypeComponent archetype;
                //check if there is a weekly card and that the archetype is in the registry
                if (weeklyCardArchetype != null && archetypes.All.TryGetValue(weeklyCardArchetype, out archetype))
                {
                    //if the weekly card's archetype is also a card, compare to potential weekly card's archetype
                    if (archetype.IsCard())
                    {
                        isPickupHanger = model.ArchetypeID == archetype.ArchetypeID;
                    }
                    //if the weekly card is a pickup, it will have a hanger associated with it. compare to each hanger
                    else
                    {
                        // iterate over each hanger
                        var pickupHangers = archetype.GetAttribute<ArchetypeID[]>(PhoenixAttributes.ArchetypesHanger);
                        if (pickupHangers.Value != null)
                        {
                            foreach (ArchetypeID hangerId in pickupHangers.Value)
                            {
                                // if a hanger is a weekly card, we can stop
                                isPickupHanger = model.ArchetypeID == hangerId;
                                if (isPickupHanger)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                return isPickupHanger;
            }
            return false;
        }
    }
}
