/*
 * Sets the HasAdditionalEffects animator bool, on each dirtyUpdate, to whether at least one child
 * of the entity carries CardTypeData.
 */
using solnerex.core;
using solnerex.core.match;
using phoenix.data.Cards;
using UnityEngine;

namespace phoenix.match.animation.unit
{
    internal sealed class UnitAnimateHasAdditionalEffects : VersionedSubscriber<EntityComponent>
    {
        private static readonly int HasAdditionalEffects = Animator.StringToHash("HasAdditionalEffects");

        private Animator animator;

        protected override void start()
        {
            animator = GetComponent<Animator>();
        }
        
        protected override void dirtyUpdate()
        {
            // Only whether the count is above zero is used, so three matching children give the
            // same true as one, and no children give false.
            var cardTypeCount = 0;
            for (int i = 0; i < model.Children.Count; i++)
            {
                if (model.Children[i].Has<CardTypeData>() )
                {
                    cardTypeCount++;
                }
            }

           animator.SetBool(HasAdditionalEffects, cardTypeCount > 0);
        }
    }
}
