/*
 * Sets a card's Flying animator flag from its data. The flag is true only when the card's text has
 * the Flying keyword and its status has no CannotFly suppression. A card lacking text or status
 * data leaves the animator untouched.
 */
using solnerex.core;
using solnerex.core.util;
using solnerex.core.data.composition;
using solnerex.core.match;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;

namespace phoenix.match.layout
{
    public class CardStateManager
    {
        /// <summary>
        /// Hashed once, so SetBool does not look up the string each frame.
        /// </summary>
        private readonly int FlyingAnimation = Animator.StringToHash("Flying");
        public CardStateManager()
        {

        }

        public void UpdateState(EntityComponent cardEntity, CardStateAnimationPosition positionObject)
        {
            CardTextLookup textLookup;
            CardStatusData statusData;
            if (cardEntity.TryGetOne(out textLookup) 
                && cardEntity.TryGetOne(out statusData))
            {
                var isFlying = textLookup.Keywords.HasKeyword(Keywords.Flying)
                               && !(ListUtil.ArrayContains(statusData.SuppressEffects, SuppressEffects.CannotFly, SuppressEffectComparer.Default));
                positionObject.PositionAnimator.SetBool(FlyingAnimation, isFlying);
            }
        }
    }
}
