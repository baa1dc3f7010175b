/*
 * A one-shot switch: once ShouldSetStatus is set, the next SetStatusForObjectsAt call turns every
 * listed object active or inactive.
 */
using UnityEngine;

namespace phoenix.packs
{
    public class SetObjectStatusFromEvent : MonoBehaviour
    {
        #region Public Properties

        public bool ShouldSetStatus;

        #endregion

        #region Protected Properties

        [SerializeField] private GameObject[] objectsToSetStatusFor;
        [SerializeField] private bool statusToSet = true;

        #endregion

        #region Public Methods

        public void SetStatusForObjectsAt()
        {
            if(ShouldSetStatus)
                foreach(GameObject go in objectsToSetStatusFor)
                    go.SetActive(statusToSet);
            // The flag is cleared even when nothing was changed, so each arming allows at most one
            // change.
            ShouldSetStatus = false;
        }

        #endregion
    }
}
