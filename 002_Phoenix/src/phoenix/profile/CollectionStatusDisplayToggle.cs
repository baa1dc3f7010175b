/*
 * Keeps a Toggle in step with the shared collection model. The UI event writes this toggle's
 * statusTab into the model, and dirtyUpdate turns the toggle on only when the model's tab equals
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.profile
{
    [RequireComponent(typeof(Toggle))]
    public class CollectionStatusDisplayToggle : VersionedSubscriber<CollectionProgressData>
    {
        public CollectionProgressData.CollectionStatusTab statusTab;

        public void Event_ToggleStatusDisplay()
        {
            model.CurrentlyDisplayedTab = statusTab;
        }

        protected override void dirtyUpdate()
        {
            GetComponent<Toggle>().isOn = model.CurrentlyDisplayedTab == statusTab;
        }
    }
}
