/*
 * Moves one card from an origin to a destination transform over a fixed 0.3 seconds in the card
 * transition layer. Each updateCards call takes the card's current configuration from the supplied
 * dictionary and treats its transform as the destination. It replaces that transform with the
 * blend for the elapsed fraction and forces the card visible. If DisableCollider has a value, it
 * also copies it onto the configuration. The motion counts as completed once PercentComplete
 * reaches 1.
 */
using phoenix.renderer;
using solnerex.core.rendererManagement.configData;
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using UnityEngine;

namespace phoenix.animation
{
    //requires a duration for determining the special effect the moves the card towards its destination.
    internal sealed class SimpleMotion : MotionRequester
    {
        #region Fields and properties
        /// <summary>
        /// Cubic ease in and out is applied to position only.
        /// </summary>
        private readonly iTween.EasingFunction ease = iTween.GetEasingFunction(iTween.EaseType.easeInOutCubic);

        public override float Duration { get { return .3f; } }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructs a new SimpleMotion Command.
        /// </summary>
        public SimpleMotion() {}
        #endregion

        #region update card method

        /// <summary>
        /// Position is eased per axis, while everything else GlobalTransform.Lerp blends stays
        /// linear; the lerped position is then overwritten with the eased one.
        /// </summary>
        private GlobalTransform calculateCurrentTransform(float percentComplete, GlobalTransform Origin, GlobalTransform Destination)
        {
            var currentPosition = new Vector3(ease(Origin.position.x, Destination.position.x, percentComplete),
                                              ease(Origin.position.y, Destination.position.y, percentComplete),
                                              ease(Origin.position.z, Destination.position.z, percentComplete));

            var td = GlobalTransform.Lerp(Origin, Destination, percentComplete);
            td.position = currentPosition;
            return td;
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            if (dataToAnimate == null)
            {
                // dataToAnimate must be assigned before the first update, or the command throws.
                throw new System.Exception("Animation was not initialized properly");
            }
            var visibility = getConfig(cards, dataToAnimate);
            // The destination is whatever transform the card's configuration holds when this
            // update runs.
            visibility.Transform = calculateCurrentTransform(PercentComplete(Duration), origin, visibility.Transform);
            visibility.Show = true;

            //the move command must flag this animation as disabled if it is intended to be non-interactive.
            if (DisableCollider.HasValue)
            {
                ((phoenix.renderer.configData.PhoenixConfiguration)visibility).ColliderDisabled = DisableCollider.Value;
            }
        }

        #endregion

        #region inherited methods and properties
        /// <summary>
        /// Always animates cards in the transition layer.
        /// </summary>
        public override int Layer { get { return (int)TargetingLayer.CardTransitionLayer;  } }

        protected override bool completed
        {
            // Approximately absorbs float error, so completion needs PercentComplete to come
            // within rounding of 1.
            get { return Mathf.Approximately(PercentComplete(Duration), 1.0f); }
        }
        
        protected override void initialize() { }
        #endregion
    }
}
