/*
 * Switches a totem list item's Toggle on when its archetype matches the currently selected totem.
 */
using System.Linq;
using UnityEngine.UI;
using solnerex.core.archetypes;
using solnerex.core.data;

namespace phoenix.totems
{
    class TotemSelectItem : Subscriber<ArchetypeComponent>
    {
        protected override void modelChanged()
        {
            base.modelChanged();
            // GetComponentsInParent lists this object first and then its ancestors, so
            // Skip(1).First() takes the second SubscriptionProvider found. First throws if there
            // are fewer than two.
            var selectedTotemProvider = GetComponentsInParent<SubscriptionProvider>().Skip(1).First();
            // When the selection is null or differs, the toggle is left unchanged; this code only
            // ever turns it on.
            if (((SelectedData<solnerex.core.data.composition.DataComposition>)selectedTotemProvider.Data.GetOne<SelectedData>()).Selected != null && model.ArchetypeID == ((SelectedData<solnerex.core.data.composition.DataComposition>)selectedTotemProvider.Data.GetOne<SelectedData>()).Selected.GetOne<ArchetypeComponent>().ArchetypeID)
            {
                GetComponent<Toggle>().isOn = true;
            }
        }
    }
}
