using System.Collections.Generic;
using phoenix.renderer;
using solnerex.core.animation.paths;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace phoenix.animation
{
    /// Moves a card along the path beside it: from its origin to its destination, bent as the path bends.
    internal sealed class CurveMotion : MotionRequester
    {
        private PathAnimator path;

        public override float Duration { get { return path != null ? path.Duration : 0f; } }

        public override int Layer { get { return (int)TargetingLayer.CardTransitionLayer; } }

        protected override bool completed
        {
            get { return Mathf.Approximately(PercentComplete(Duration), 1.0f); }
        }

        protected override void initialize()
        {
            path = GetComponent<PathAnimator>();
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            var visibility = getConfig(cards, dataToAnimate);
            float percent = PercentComplete(Duration);
            var current = GlobalTransform.Lerp(origin, visibility.Transform, percent);
            if (path != null)
            {
                // The path's bend: how far it stands from the straight line between its ends at this time.
                var straight = GlobalTransform.Lerp(path.GetTransformAtTime(0f), path.GetTransformAtTime(Duration), percent);
                current.position += path.GetTransformAtTime(percent * Duration).position - straight.position;
            }
            visibility.Transform = current;
            visibility.Show = true;
            if (DisableCollider.HasValue)
            {
                ((phoenix.renderer.configData.PhoenixConfiguration)visibility).ColliderDisabled = DisableCollider.Value;
            }
        }
    }
}
