/*
 * Copies the InfiltrateData model's HasInfiltrate flag into the animator's HasInfiltrate bool on
 * each dirtyUpdate, using the Animator that start fetched from this object.
 */
using solnerex.core;
using phoenix.data.Cards;
using UnityEngine;

namespace phoenix.match.animation.unit
{
    internal sealed class UnitAnimateInfiltrate : VersionedSubscriber<InfiltrateData>
    {
        private static readonly int HasInfiltrate = Animator.StringToHash("HasInfiltrate");

        private Animator animator;

        protected override void start()
        {
            animator = GetComponent<Animator>();
        }
        
        protected override void dirtyUpdate()
        {
            animator.SetBool(HasInfiltrate, model.HasInfiltrate);
        }
    }
}
