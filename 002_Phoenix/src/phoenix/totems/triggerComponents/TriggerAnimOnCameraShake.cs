using phoenix.projects.phoenix.animation;
using UnityEngine;

namespace phoenix.totems.triggerComponents
{
    /// <summary>
    /// A component which sets a trigger on a designated animator whenever the main camera shakes.
    /// </summary>
    public class TriggerAnimOnCameraShake : MonoBehaviour
    {
        /// <summary>
        /// The animator on which to set the designated trigger.
        /// </summary>
        [SerializeField, Tooltip("The animator on which to set the designated trigger.")]
        private Animator animator;

        /// <summary>
        /// The trigger to set on the animator whenever the camera shakes.
        /// </summary>
        [SerializeField, Tooltip("The trigger to set on the animator whenever the camera shakes.")]
        private string animTrigger = string.Empty;

        /// <summary>
        /// The strength parameter to set on the animator whenever the camera shakes.
        /// </summary>
        [SerializeField, Tooltip("The strength parameter to set on the animator whenever the camera shakes.")]
        private string strengthParameter = string.Empty;

        /// <summary>
        /// Subscribes to the shake event on the main camera's CameraShakeAnim. A camera tagged
        /// MainCamera must exist when this runs. If that camera has no CameraShakeAnim, nothing is
        /// subscribed and the trigger never fires.
        /// </summary>
        private void OnEnable()
        {
            var cameraShakeAnim = Camera.main.GetComponent<CameraShakeAnim>();
            if (cameraShakeAnim != null)
            {
                cameraShakeAnim.CameraShakeStarted += this.OnCameraShakeStarted;
            }
        }

        /// <summary>
        /// Removes the same handler so a disabled or destroyed object is no longer called on later
        /// shakes.
        /// </summary>
        private void OnDisable()
        {
            var cameraShakeAnim = Camera.main.GetComponent<CameraShakeAnim>();
            if (cameraShakeAnim != null)
            {
                cameraShakeAnim.CameraShakeStarted -= this.OnCameraShakeStarted;
            }
        }

        private void OnCameraShakeStarted(int strength)
        {
            this.animator.SetTrigger(this.animTrigger);
            // The shake strength goes into an integer parameter on the same animator at each
            // shake.
            this.animator.SetInteger(this.strengthParameter, strength);
        }
    }
}
