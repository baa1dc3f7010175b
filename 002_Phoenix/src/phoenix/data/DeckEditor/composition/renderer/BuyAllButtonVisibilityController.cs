/*
 * Shows the buy-all button only when at least one unowned stack is purchasable as premium with its
 * purchasable attribute set, the same filter the buy-all list uses. The loop stops at the first
 * such stack, and when none passes the button is hidden.
 */
using UnityEngine;
using phoenix.data.DeckEditor.composition.components;
using solnerex.core.commerce;
using solnerex.core;
using phoenix.commerce;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using phoenix.deckEditor;

namespace phoenix.data.DeckEditor.composition.renderer
{
    public sealed class BuyAllButtonVisibilityController : VersionedSubscriber<UnownedCountsData>
    {
        public GameObject Button;

        protected override void dirtyUpdate()
        {
            var shouldShow = false;
            foreach(var stack in model.AllUnownedStacks.Stacks)
            {
                var commerceData = stack.Archetype.CommerceData;
                if(commerceData.IsPurchaseableAsPremium && commerceData.PurchaseableAttributeValue)
                {
                    shouldShow = true;
                    break;
                }
            }

            Button.SetActive(shouldShow);
        }
    }
}
