/*
 * Activates the Showers objects only while the node is Available, checking every frame.
 */
using System.Collections.Generic;
using phoenix.enums;
using UnityEngine;

namespace phoenix.campaign
{
    public class ShowOnAvailable : Subscriber<NodeData>
    {
        public List<GameObject> Showers;

        protected override void update()
        {
            var active = Model.Status == OpponentStatus.Available;

            foreach(var show in Showers)
            {
                // SetActive is called only when the state differs, so unchanged objects are left
                // alone.
                if(show.activeSelf != active)
                {
                    show.SetActive(active);
                }
            }
        }
    }
}
