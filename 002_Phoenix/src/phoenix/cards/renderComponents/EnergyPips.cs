/*
 * Passes the card's color data to the sibling ItemList each time it changes, so the list lays out
 * the energy pips from it.
 */
using UnityEngine;
using solnerex.core.layout.itemlist;

namespace phoenix.cards.renderComponents
{
    [RequireComponent(typeof(ItemList))]
    public sealed class EnergyPips : VersionedSubscriber<ColorsData>
    {
        ItemList list;
        
        void Awake()
        {
            list = GetComponent<ItemList>();
        }

        protected override void dirtyUpdate()
        {
            list.SetData(model);
        }
    }
}
