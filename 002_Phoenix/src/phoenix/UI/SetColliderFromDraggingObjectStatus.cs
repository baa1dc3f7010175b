/*
 * Turns this object's BoxCollider off while a TrackDraggingObjectStatus reports dragging, and back
 * on when dragging ends, acting only on transitions. Subclasses hook in through start,
 * shouldUpdateCollider and updateColliderStatus.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.UI
{
    [RequireComponent(typeof(BoxCollider))]
    public class SetColliderFromDraggingObjectStatus : MonoBehaviour
    {
        protected TrackDraggingObjectStatus dragTracker;
        protected BoxCollider boxCollider;
        protected bool cachedAreDraggingObject = false;

        void Start()
        {
            boxCollider = GetComponent<BoxCollider>();
            // TryFind may leave this null. In that case shouldUpdateCollider is false and the
            // collider is never changed.
            dragTracker = Finder.TryFind<TrackDraggingObjectStatus>();

            this.start();
        }

        protected virtual void start()
        {
        }

        void Update()
        {
            if (shouldUpdateCollider())
            {
                updateColliderStatus();
            }
        }

        protected virtual bool shouldUpdateCollider()
        {
            // cachedAreDraggingObject starts false, so an enabled collider is left alone until the
            // first drag begins.
            return dragTracker != null && dragTracker.Dragging != cachedAreDraggingObject;
        }

        protected virtual void updateColliderStatus()
        {
            cachedAreDraggingObject = dragTracker.Dragging;
            boxCollider.enabled = !dragTracker.Dragging;
        }
    }
}
