/*
 * Builds the deck editor's buy-all list from the unowned card stacks. Each dirtyUpdate clears the
 * list and re-adds only stacks whose archetype is purchasable as premium and whose purchasable
 * attribute is true, after turning off their owned-status display and zoom. Awake hands this same
 * list object to the deck list instantiator as its model, and SelectableListData reads the
 * archetype back out of each kept composition.
 */
using phoenix.data.DeckEditor.composition.components;
using phoenix.UI.itemlist;
using System.Linq;
using System.Collections.Generic;
using solnerex.core.data.composition;
using phoenix.data;

namespace phoenix.deckEditor.composition.renderer
{
    public sealed class BuyAllList : VersionedSubscriber<UnownedCountsData>, ISelectableItemListProvider<PhoenixCardArchetype>
    {
        private VersionedList<DataComposition> items = new VersionedList<DataComposition>();

        void Awake()
        {
            this.GetComponent<phoenix.DeckEditor.DeckListProviderInstantiator>().Model = items;
        }

        public IList<PhoenixCardArchetype> SelectableListData
        {
            get
            {
                return items.Select(data => data.GetOne<ArchetypeStack>().Archetype).ToList();
            }
        }

        protected override void dirtyUpdate()
        {
            items.Clear();
            foreach(var stack in model.AllUnownedStacks.Stacks)
            {
                var commerceData = stack.Archetype.CommerceData;
                if(commerceData.IsPurchaseableAsPremium && commerceData.PurchaseableAttributeValue)
                {
                    stack.DisplayOwnedStatus = false;
                    stack.ZoomStack = false;
                    items.Add(stack.Composition);
                }
            }
        }
    }
}
