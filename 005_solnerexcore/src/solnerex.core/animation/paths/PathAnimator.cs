using UnityEngine;

namespace solnerex.core.animation.paths
{
    /// A path a card follows, laid out in the scene: its points (child transforms, in order) are passed through
    /// evenly over its duration.
    public class PathAnimator : MonoBehaviour
    {
        public float Duration = 0.5f;

        [SerializeField]
        private Transform[] Points = new Transform[0];

        /// Where the path begins and ends when its user places it (an effect from one card to another); else its first and last points.
        public GlobalTransform? StartTransform;
        public GlobalTransform? EndTransform;

        public float GetDuration()
        {
            return Duration;
        }

        /// Where the path stands once the time has passed since it began (its own place when it has no points).
        public GlobalTransform GetTransformAtTime(float time)
        {
            var stops = new System.Collections.Generic.List<GlobalTransform>();
            if (StartTransform.HasValue) stops.Add(StartTransform.Value);
            foreach (var point in Points ?? new Transform[0]) stops.Add(new GlobalTransform(point));
            if (EndTransform.HasValue) stops.Add(EndTransform.Value);
            if (stops.Count == 0)
            {
                return new GlobalTransform(transform);
            }
            if (stops.Count == 1 || Duration <= 0f)
            {
                return stops[time <= 0f ? 0 : stops.Count - 1];
            }
            float along = Mathf.Clamp01(time / Duration) * (stops.Count - 1);
            int from = Mathf.Min((int)along, stops.Count - 2);
            return GlobalTransform.Lerp(stops[from], stops[from + 1], along - from);
        }
    }
}
