using UnityEngine;

namespace solnerex.core.input
{
    /// A pointer at one moment: where it was on the screen and what it was over, if anything.
    public struct InputSample
    {
        public Vector2 Position;

        public InputHit? Hit;

        /// When it was sampled, in Time.unscaledTime.
        public float UnscaledTime;
    }
}
