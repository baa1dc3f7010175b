/*
 * Whenever the subscriber is marked dirty, compares the watched entity's child count with the
 * configured threshold and fires exactly one of three UnityEvents: above, below or equal.
 */
using solnerex.core.match;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.events {
    internal class EventsForEntityChildCount : VersionedSubscriber<EntityComponent> {
        [SerializeField]
        int childCountThreshold;
        [SerializeField]
        UnityEvent eventAboveThreshold;
        [SerializeField]
        UnityEvent eventBelowThreshold;
        [SerializeField]
        UnityEvent eventEqualsThreshold;

        protected override void dirtyUpdate() {
            // With a threshold of 3, four children fire the above event, two fire the below event
            // and exactly three fire the equals event.
            if(model.Children.Count > childCountThreshold) {
                eventAboveThreshold.Invoke();
            } else if (model.Children.Count < childCountThreshold) {
                eventBelowThreshold.Invoke();
            } else {
                eventEqualsThreshold.Invoke();
            }
        }
    }
}
