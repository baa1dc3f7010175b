/*
 * Maps the round's state to an animator bool through a list configured in the inspector, updating
 * the bool whenever the round data changes.
 */
using System;
using phoenix.enums;
using UnityEngine;
using System.Collections.Generic;

namespace phoenix.data.events.renderer
{
    internal sealed class AnimateRoundState : VersionedSubscriber<RoundData>
    {
        public List<RoundStateToBoolVal> ValuesByState = new List<RoundStateToBoolVal>();
        public string AnimStateName = "Unavailable";

        protected override void dirtyUpdate()
        {
            bool newBoolVal = this.shouldAnimStateBeTrueForOpponentState(model.RoundState);
            this.GetComponent<Animator>().SetBool(AnimStateName, newBoolVal);
        }

        /// <summary>
        /// The first entry matching the state wins, so later duplicates are ignored, and a state
        /// with no entry sets the bool false. Example: entries Locked→true then Locked→false give
        /// true for Locked.
        /// </summary>
        private bool shouldAnimStateBeTrueForOpponentState(OpponentStatus opponentState)
        {
            foreach(RoundStateToBoolVal stateVals in ValuesByState)
            {
                if(stateVals.OpponentStatus == opponentState)
                {
                    return stateVals.SetStateTrue;
                }
            }
            return false;
        }

        /// <summary>
        /// Serializable so that the state-to-value pairs can be edited as a list in the inspector.
        /// </summary>
        [Serializable]
        public class RoundStateToBoolVal
        {
            public OpponentStatus OpponentStatus;
            public bool SetStateTrue = true;
        }
    }
}
