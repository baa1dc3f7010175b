/*
 * Toggles this GameObject from the node's availability whenever the model changes. Subclasses
 * override setStatus to drive something else.
 */
using UnityEngine;

namespace phoenix.campaign
{
    /// <summary>
    /// set status of composition that contains an <see cref="IsAvailableData"/> component.
    /// </summary>
    public class SetStatusOnAvailable : VersionedSubscriber<IsAvailableData>
    {
        /// <summary>
        /// True shows the object when available; false shows it when unavailable.
        /// </summary>
        [SerializeField]
        private bool matchAvailableStatus;

        protected override void dirtyUpdate()
        {
            setStatus();
        }

        protected virtual void setStatus()
        {
            if(matchAvailableStatus)
            {
                gameObject.SetActive(model.IsAvailable);
            }
            else
            {
                gameObject.SetActive(!model.IsAvailable);
            }
        }
    }
}
