/*
 * Versioned flag for whether the opponent is interacting with an entity. Changing the flag marks
 * the component dirty so subscribers update, and setting the same value does nothing. Clone copies
 * the current flag into a new instance.
 */
using solnerex.core.data.composition;
using solnerex.core.match;
using System;

namespace phoenix.renderer.configData
{
    public sealed class OpponentInteractingData : VersionedDataComponent
    {
        bool opponentInteracting;
        public bool OpponentInteracting
        {
            get
            {
                return opponentInteracting;
            }
            set
            {
                if (opponentInteracting != value)
                {
                    this.opponentInteracting = value;
                    this.markDirty();
                }
            }
        }

        public OpponentInteractingData(bool opponentInteracting = false)
        {
            this.opponentInteracting = opponentInteracting;
        }

        public override string ToString()
        {
            return String.Format("OpponentInteractionState - {0}", this.OpponentInteracting);
        }

        public override DataComponent Clone()
        {
            return new OpponentInteractingData(false) { opponentInteracting = this.opponentInteracting }; ;
        }
    }
}
