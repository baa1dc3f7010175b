using System.Collections;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using UnityEngine;

namespace phoenix.animation
{
    /// Moves one card from where it was shown (its origin) to where the layers below it show it, over its duration,
    /// once it is played; until then the card stays at its origin. As a routine, it runs until the motion is complete.
    public abstract class MotionRequester : RenderRequester, IEnumerator
    {
        protected DataComposition dataToAnimate;
        protected GlobalTransform origin;
        private bool playing;
        private float startTime;

        /// When set, the card's collider is turned off (or on) while it moves.
        public bool? DisableCollider { get; set; }

        public abstract float Duration { get; }

        public bool Completed { get { return playing && completed; } }

        protected abstract bool completed { get; }

        protected abstract void initialize();

        public void Initialize(DataComposition entity, GlobalTransform origin)
        {
            this.dataToAnimate = entity;
            this.origin = origin;
            initialize();
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        /// The share of the duration that has passed since the motion was played (0 before).
        protected float PercentComplete(float duration)
        {
            if (!playing) return 0f;
            return duration <= 0f ? 1f : Mathf.Clamp01((Time.time - startTime) / duration);
        }

        public bool MoveNext()
        {
            return this != null && !Completed;
        }

        public object Current { get { return null; } }

        void IEnumerator.Reset()
        {
            throw new System.NotSupportedException("A motion runs once.");
        }

        /// Plays the motion once the seconds have passed, and runs until it is complete.
        public Command DelayFor(float delay)
        {
            return delayed(delay).AsCommand();
        }

        private IEnumerator delayed(float delay)
        {
            yield return new Wait(delay);
            Play();
            while (this != null && !Completed)
            {
                yield return null;
            }
        }
    }
}
