/*
 * Shows one area of the DraftData model in an item list and keeps SelectedItems, the list it hands
 * to a DeckListProviderInstantiator, in sync with that area. The deck area is rebuilt only when
 * its version changes, as rarity-sorted card clones. Other areas are rebuilt on each dirty update
 * from their stacks, which are set to display-only with owned status and sorted by cost, then
 * name. SetTo switches the shown area and the model's active source together.
 */
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using phoenix.data.DeckEditor;
using phoenix.DeckEditor;
using phoenix.DeckEditor.render;
using System.Collections.Generic;
using System;
using phoenix.deckEditor;
using System.Linq;
using phoenix.UI.itemlist;
using SortUtil = phoenix.SortUtil;

namespace phoenix.data.draft.renderer
{
    public sealed class DraftCardArea : VersionedSubscriber<DraftData>, ISelectableItemListProvider<PhoenixCardArchetype>
    {
        public ArchetypeSourceData.Sources Area;
        private ItemList itemList;
        /// <summary>
        /// Last deck-area version shown; set to ulong.MaxValue while another area is shown, so a
        /// return to Deck rebuilds the list.
        /// </summary>
        private ulong cachedListVersion;

        private VersionedList<DataComposition> SelectedItems =
            new VersionedList<DataComposition>();
        
        public IList<PhoenixCardArchetype> SelectableListData
        {
            get
            {
                // Builds a new list on each read, taking the archetype from each item's
                // ArchetypeStack.
                return SelectedItems.Select(data => data.GetOne<ArchetypeStack>().Archetype).ToList();
            }
        }
        
        protected override void start()
        {
            var deckListProviderInstantiator = GetComponent<DeckListProviderInstantiator>();
            if (deckListProviderInstantiator != null)
            {
                deckListProviderInstantiator.Model = SelectedItems;
            }
            itemList = GetComponent<ItemList>();
        }


        protected override void dirtyUpdate()
        {
            ArchetypeStacks newStacks = Model.GetStack(Area);
            
            if (Area == ArchetypeSourceData.Sources.Deck && (cachedListVersion != Model.GetAreaVersion(Area)))
            {
                cachedListVersion = Model.GetAreaVersion(Area);
                List<PhoenixCardArchetype> sortedList = newStacks.CardsByArchID.Values.ToList();
                sortedList.Sort(SortUtil.SortByRarity);
                // Reversing the rarity sort puts the highest rarity first.
                sortedList.Reverse();//High to low
                SelectedItems.Set(sortedList.Select(item =>
                {
                    return item.FullClone();
                }));
                itemList.SetData(SelectedItems);
            }
            else if (Area != ArchetypeSourceData.Sources.Deck)
            {
                cachedListVersion = ulong.MaxValue;
                var archIDsToStacks = newStacks.StacksByArchID;
                var idsToCards = newStacks.CardsByArchID;
                foreach (var stack in archIDsToStacks.Values)
                {
                    stack.DisplayOnly = true;
                    stack.DisplayOwnedStatus = true;
                }

                List<PhoenixCardArchetype> sortedList = idsToCards.Values.ToList();
                sortedList.Sort(SortUtil.SortByCostAlphabetical);
                IEnumerable<DataComposition> sortedStacks = sortedList.Select(s => archIDsToStacks[s.ArchetypeID].Composition);
                SelectedItems.Set(sortedStacks);
            }
        }
        
        public void SetTo(string source)
        {
            // The string must name a Sources member; the new area takes effect at once rather than
            // at the next dirty update.
            Area = EnumUtil.Parse<ArchetypeSourceData.Sources>(source);
            Model.ActiveSource = Area;
            dirtyUpdate();
        }
    }
}
