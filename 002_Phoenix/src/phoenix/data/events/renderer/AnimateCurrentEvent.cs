/*
 * Whenever the round data changes, sets an animator bool, named CurrentEvent by default, to true
 * only while the round's state is Available.
 */
using phoenix.enums;
using UnityEngine;

namespace phoenix.data.events.renderer
{
    internal sealed class AnimateCurrentEvent : VersionedSubscriber<RoundData>
    {
        public string ParameterName = "CurrentEvent";

        protected override void dirtyUpdate()
        {
            this.GetComponent<Animator>().SetBool(this.ParameterName, this.model.RoundState == OpponentStatus.Available);
        }
    }
}
