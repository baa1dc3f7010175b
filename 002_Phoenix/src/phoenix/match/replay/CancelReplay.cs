/*
 * Sets Canceled on the nearest ReplayState found on this object or its parents, but only while
 * that state reports Replaying.
 */
using phoenix.match.data;
using UnityEngine;

namespace phoenix.match.replay
{
    class CancelReplay : MonoBehaviour
    {
        public void Cancel()
        {
            ReplayState state = GetComponentInParent<ReplayState>();
            if (state.Replaying)
            {
                state.Canceled = true;
            }
        }
    }
}
