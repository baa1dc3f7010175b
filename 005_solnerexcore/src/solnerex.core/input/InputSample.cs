using UnityEngine;

namespace solnerex.core.input
{
    /// A pointer at one moment: where it was on the screen and what it was over, if anything.
    public struct InputSample
    {
        public Vector2 Position;

        public InputHit? Hit;

        /// Whether the pointer was over the transform's bounds.
        public bool Contains(Transform transform)
        {
            return Hit.HasValue && Hit.Value.Contains(transform);
        }

        /// When it was sampled, in Time.unscaledTime.
        public float UnscaledTime;
    }
}
