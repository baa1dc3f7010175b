/*
 * Drives one Animator bool from the subscribed OpponentInteractingData. The parameter hash is
 * computed once at start, and every dirty update copies the model's OpponentInteracting flag onto
 * the bool.
 */
using solnerex.core.data.composition;
using UnityEngine;


using phoenix.attributes;
using solnerex.core.match;
using phoenix.renderer.configData;

namespace phoenix
{
    public sealed class AnimateEntityOpponentInteraction : VersionedSubscriber<OpponentInteractingData>
    {
        [SerializeField]
        Animator animator;

        int boolParamHash;
        [SerializeField]
        string boolParamName = "EnemyActivityHL";

        protected override void start()
        {
            base.start();

            boolParamHash = Animator.StringToHash(boolParamName);

            if (animator == null)
            {
                // With no Animator assigned in the inspector, an Animator on the same GameObject
                // is used.
                animator = GetComponent<Animator>();
            }
        }

        protected override void dirtyUpdate()
        {
            animator.SetBool(boolParamHash, model.OpponentInteracting);
        }
    }
}
