using solnerex.core;
using solnerex.core.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.play.ui
{
    /// <summary>
    /// For selectables that should only be enabled when selected data is valid.
    /// </summary>
    [RequireComponent(typeof(Selectable))]
    public sealed class SetSelectableFromSelectedData : VersionedSubscriber<SelectedData>
    {
        #region Constructors

        /// <summary>
        /// Needs a Selectable on the same object, which RequireComponent adds.
        /// </summary>
        public SetSelectableFromSelectedData() { }

        #endregion

        #region VersionedSubscriber<SelectedData> implementation

        protected override void dirtyUpdate()
        {
            // Interactable exactly when something is selected; a null selection disables it.
            GetComponent<Selectable>().interactable = model.Selected != null;
        }

        #endregion
    }
}
