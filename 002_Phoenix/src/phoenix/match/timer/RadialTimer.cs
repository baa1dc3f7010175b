/*
 * Drives a radial countdown display by scrubbing an Animation to a chosen time instead of letting
 * it play. Start hides the Trail and Runner images. ActivateTimer shows them and stores the
 * starting seconds. While the model is running and not paused, each dirtyUpdate converts the
 * model's current seconds into a fraction and passes it to SetTime. Expired stops those updates
 * and hides the images again.
 */
using solnerex.core.timers;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.match.timer
{
    [RequireComponent(typeof(Animation))]
    public class RadialTimer : VersionedView<Timer>
    {
        public Image Trail;

        public Image Runner;

        public Text DebugText;

        [Range(0.0f, 1.0f)]
        public float PercentComplete;

        bool shown = false;
        public bool ShowDebug = true;
        bool timerActive;
        int timeLeft;

        protected override void Start()
        {
            base.Start();

            if (Trail != null && Trail.gameObject != null)
            {
                Trail.gameObject.SetActive(false);
            }

            if (Runner != null && Runner.gameObject != null)
            {
                Runner.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sets the fill level of the element.
        /// </summary>
        /// <param name="time">
        /// Current time of the animation, from 0.0f to 1.0f.
        /// </param>
        public void SetTime(float time)
        {
            PercentComplete = time;
            var animation = GetComponent<Animation>();
            // Play is called only when the animation is stopped, so its states are active before
            // their times are set.
            if (!animation.isPlaying)
            {
                animation.Play();
            }

            // Fetch the list of animation states
            var states = animation.OfType<AnimationState>();

            // Log an error if the animation is empty
            if (!states.Any())
            {
                Debug.LogError(string.Format("Animation '{0}' contained no valid animation states!", gameObject.name));
            }

            // Set the internal time of all the animation states
            foreach (var state in states)
            {
                // The 0 to 1 fraction is written directly as the state time.
                state.time = PercentComplete;
            }

            // Sample the position
            animation.enabled = true;
            // Sample applies the pose at the times just set. Disabling the component afterwards
            // keeps it from advancing on its own, so the display holds the sampled position.
            animation.Sample();
            animation.enabled = false;

            if (Trail != null && Trail.gameObject != null)
            {
                // Marks the Trail's mesh for rebuilding so it reflects the newly sampled values.
                Trail.SetVerticesDirty();
            }
        }

        private void showElements(bool visibility)
        {
            if (Trail != null && Trail.gameObject != null && Trail.gameObject.activeInHierarchy != visibility)
            {
                Trail.gameObject.SetActive(visibility);
            }

            if (Runner != null && Runner.gameObject != null && Runner.gameObject.activeInHierarchy != visibility)
            {
                Runner.gameObject.SetActive(visibility);
            }

            // ActivateTimer reads this flag to skip showing the elements again when they are
            // already shown.
            shown = visibility;
        }

        protected override void dirtyUpdate()
        {
            if (ShowDebug && DebugText != null && Model != null && Model.Running && !Model.Paused)
            {
                DebugText.text = Model.Current.TotalSeconds.ToString();
            }
            else if (DebugText != null)
            {
                DebugText.text = string.Empty;
            }

            if (timerActive && Model != null && Model.Running && !Model.Paused)
            {
                // For example, with timeLeft 30 and Current at 12 seconds, the fraction is 1 -
                // 12/30 = 0.6.
                SetTime(1f - (float)(Model.Current.TotalSeconds / timeLeft));
            }
        }

        public void ShowTimer()
        {
            showElements(true);
        }

        public void HideTimer()
        {
            showElements(false);
        }

        public void ActivateTimer(int timeLeft)
        {
            if (!shown)
            {
                ShowTimer();
            }
            // Used as the divisor in dirtyUpdate.
            this.timeLeft = timeLeft;
            timerActive = true;
        }

        public void Expired()
        {
            // Clearing the flag stops dirtyUpdate from calling SetTime. Resetting shown lets the
            // next ActivateTimer show the elements again.
            timerActive = false;
            showElements(false);
        }

    }
}
