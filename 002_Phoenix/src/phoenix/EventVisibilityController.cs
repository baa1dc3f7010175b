/*
 * On each dirty update, activates every listed object when the subscribed game mode is in ShowFor
 * and deactivates all of them otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using phoenix.enums;

namespace phoenix
{
    public sealed class EventVisibilityController : VersionedSubscriber<data.GameModeData>
    {
        public GameObject[] GameObjects;
        public List<GameModes> ShowFor;

        protected override void dirtyUpdate()
        {
            bool active = ShowFor.Contains(model.Mode);
            foreach(var gameObject in GameObjects)
            {
                gameObject.SetActive(active);
            }
        }
    }
}
