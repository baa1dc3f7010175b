using UnityEngine;

namespace phoenix.campaign
{
    /// <summary>
    /// set status of composition that contains an <see cref="IsCompleteData"/> component.
    /// </summary>
    public class SetStatusOnComplete : VersionedSubscriber<IsCompleteData>
    {
        protected override void dirtyUpdate()
        {
            setStatus();
        }

        /// <summary>
        /// Shows the object only while complete. Subclasses override this to drive another
        /// property.
        /// </summary>
        protected virtual void setStatus()
        {
            gameObject.SetActive(model.IsComplete);
        }
    }
}
