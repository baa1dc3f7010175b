/*
 * Activates Object while the selection holds any item, provided ShowForSelection is true. When
 * ShowForSelection is false the object is always deactivated.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.data;
using solnerex.core.data.composition;


namespace phoenix.subscription
{
    public sealed class ShowWithSelection : VersionedSubscriber<SelectedData>
    {
        public GameObject Object;
        public bool ShowForSelection = true;

        protected override void dirtyUpdate()
        {
            // A missing model leaves the object as it is.
            if (Model != null)
            {
                bool selected = Model.Selected != null;
                bool active = selected && ShowForSelection;
                // SetActive is called only when activeInHierarchy differs from the wanted state,
                // which avoids redundant toggles.
                if (Object.activeInHierarchy != active)
                    Object.SetActive(active);
            }
        }
    }
}
