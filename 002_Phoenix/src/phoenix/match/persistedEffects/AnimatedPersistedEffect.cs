/*
 * Persisted effect that plays its "Resolve" animation before destroying itself. SelfDestruct
 * starts a coroutine that sets the trigger and waits for SignalComplete.
 */
using phoenix.renderer.configData;
using System.Collections;
using UnityEngine;

namespace phoenix.match.persistedEffects
{
    public sealed class AnimatedPersistedEffect : PersistedEffect
    {
        [SerializeField]
        private Animator animator;

        private bool animationComplete;

        public override void SelfDestruct()
        {
            StartCoroutine(animateThenDestroy());
        }

        public void SignalComplete()
        {
            animationComplete = true;
        }

        private IEnumerator animateThenDestroy()
        {
            // Unscaled time keeps the wait running even when the time scale is zero. Example: if
            // the wait starts at 5 s, it gives up at 15 s, logs an error and destroys the object
            // anyway.
            float timeout = Time.unscaledTime + 10f; //Arbitrary timeout, in case the animator doesn't do this properly.
            animator.SetTrigger("Resolve");

            while (!animationComplete && Time.unscaledTime < timeout)
            {
                yield return null;
            }

            if (Time.unscaledTime >= timeout)
            {
                Debug.LogErrorFormat("Animated effect {0} is not cleaning up, SignalComplete is probably not called by the animator.", this);
            }

            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
