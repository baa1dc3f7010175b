/*
 * Moves the shared change data one page forward or back on click, and enables the Button only when
 * that direction is allowed.
 */
using phoenix.cardChanges.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.cardChanges {
    // ReSharper disable once ClassNeverInstantiated.Global
    [RequireComponent(typeof(Button))]
    internal class DesignChangePageButton : VersionedSubscriber<DesignChangeData> {
        [SerializeField] private bool isIncrement = true;

        protected override void dirtyUpdate() {
            GetComponent<Button>().interactable = isIncrement ? Model.CanIncrement : Model.CanDecrement;
        }

        public void Click() {
            // increment/decrement page
            Model.Page += isIncrement ? 1 : -1;
        }
    }
}
