/*
 * On each availability change, sets every listed object's active state to statusToSet, but only
 * while IsAvailable is true. Becoming unavailable leaves the objects as they were.
 */
using phoenix.campaign.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.campaign
{
    public sealed class EnableObjectsOnAvailable : VersionedSubscriber<IsAvailableData>
    {
        [SerializeField] GameObject[] objectsToSetStatus;
        [SerializeField] bool statusToSet = false;

        protected override void dirtyUpdate()
        {
            if (model.IsAvailable)
            {
                foreach (var objectToSet in objectsToSetStatus)
                {
                    objectToSet.SetActive(statusToSet);
                }
            }
        }
    }
}
