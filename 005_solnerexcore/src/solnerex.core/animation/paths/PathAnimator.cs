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

        /// Where the path stands once the time has passed since it began (its own place when it has no points).
        public GlobalTransform GetTransformAtTime(float time)
        {
            if (Points == null || Points.Length == 0)
            {
                return new GlobalTransform(transform);
            }
            if (Points.Length == 1 || Duration <= 0f)
            {
                return new GlobalTransform(Points[time <= 0f ? 0 : Points.Length - 1]);
            }
            float along = Mathf.Clamp01(time / Duration) * (Points.Length - 1);
            int from = Mathf.Min((int)along, Points.Length - 2);
            return GlobalTransform.Lerp(new GlobalTransform(Points[from]), new GlobalTransform(Points[from + 1]), along - from);
        }
    }
}
