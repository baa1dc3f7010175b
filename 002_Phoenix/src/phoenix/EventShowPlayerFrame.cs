/*
 * Shows the player frame only while the event model reports zero wins, and hides it once there is
 * any win.
 */
using UnityEngine;
using solnerex.core;

namespace phoenix
{
    public sealed class EventShowPlayerFrame : VersionedSubscriber<DraftEventData>
    {
        public GameObject PlayerFrame;

        protected override void dirtyUpdate()
        {
            PlayerFrame.SetActive(Model.Wins.Value == 0);
        }
    }
}
