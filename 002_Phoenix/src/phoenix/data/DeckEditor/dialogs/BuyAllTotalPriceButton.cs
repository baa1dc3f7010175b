/*
 * Drives the buy-all button. Each dirtyUpdate sets its label to the localized total from the
 * model's GetCost and enables it only when the Phoenix Stones balance covers that total. Buy sends
 * one purchase for the unowned stacks that are purchasable as premium.
 */
using UnityEngine.UI;
using phoenix.data.DeckEditor.composition.components;
using solnerex.core.commerce;
using solnerex.core;
using phoenix.commerce;
using phoenix.attributes;

using System.Collections.Generic;
using solnerex.core.archetypes;
using UnityEngine;
using phoenix.commerce.commands;
using solnerex.core.commands;

namespace phoenix.data.DeckEditor.dialogs
{
    public sealed class BuyAllTotalPriceButton : VersionedSubscriber<UnownedCountsData>
    {
        protected override void dirtyUpdate()
        {
            var walletProvider = Finder.FindOrThrow<WalletProvider>();
            string text = string.Empty;
            var cost = model.GetCost();

            text = L.LT("deckbuilder.buyall.usefccurrency", cost);

            var stoneAttrKey = CurrencyUtil.GetAttributeKeyForCurrency(CurrencyTypes.PhoenixStones);
            var stoneBalance = walletProvider.Get(stoneAttrKey).GetValue();

            var button = GetComponent<Button>();
            // A cost of 300 with 250 stones leaves the button disabled; an equal balance enables
            // it.
            button.interactable = stoneBalance >= cost;
            
            GetComponentInChildren<Text>().text = text;
        }

        public void Buy()
        {
            // While a purchase is already in progress Buy only logs a warning, so repeated presses
            // do not send overlapping purchases.
            if(Finder.FindOrThrow<TransactionMutex>().TransactionInProgress(TransactionType.PurchaseArchetype) == false)
            {
                var premiumstacks = new Dictionary<ArchetypeID, int>();
                var prices = new Dictionary<ArchetypeID, int>();

                var pricingProvider = Finder.FindOrThrow<SinglesPricingProvider>();

                foreach(var stack in model.AllUnownedStacks.Stacks)
                {
                    var commerceData = stack.Archetype.CommerceData;
                    if(commerceData.IsPurchaseableAsPremium && commerceData.PurchaseableAttributeValue)
                    {
                        prices[stack.Archetype.ArchetypeID] = pricingProvider.GetBuyPrice(stack.Archetype.ArchetypeID);
                        // The count comes from the model's counts map by archetype id and is
                        // paired with that archetype's unit price.
                        premiumstacks[stack.Archetype.ArchetypeID] = model.AllUnownedStacks.Counts[stack.Archetype.ArchetypeID];
                    }
                }
                
                // When no stack passes the filter, nothing is sent.
                if(prices.Count > 0 && premiumstacks.Count > 0)
                {
                    CommandUtil.Execute(new PurchaseSingleArchetypes(premiumstacks, prices));
                }
            }
            else
            {
                Debug.LogWarning("Ignoring purchase, existing transaction running");
            }
        }
    }
}
