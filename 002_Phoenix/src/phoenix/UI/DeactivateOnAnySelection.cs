/*
 * Shows the controlled object only while nothing is selected; each data update hides it once a
 * selection exists and shows it again when the model or selection is null.
 */
using solnerex.core.data;
using solnerex.core.switchboard;
using UnityEngine;

namespace phoenix.UI
{
    public sealed class DeactivateOnAnySelection : VersionedSubscriber<SelectedData>
    {
        [SerializeField] private GameObject objToControl;

        protected override void start()
        {
            base.start();
        }

        protected override void dirtyUpdate()
        {
            var noSelection = Model == null || Model.Selected == null;
            objToControl.SetActive(noSelection);
        }
    }
}
