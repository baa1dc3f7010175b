using UnityEngine;

namespace phoenix.projects.phoenix.animation
{
  /// A MonoBehaviour that can be attached to any GameObject in order to enable 
  /// shaking the camera from an event
  internal class ShakeCameraAt : MonoBehaviour
  {
    // Shakes the camera according to the strength of the triggering ability
    public void ShakeCamera(int strength)
    {
      // The main camera is looked up on every call. It must be tagged MainCamera and have a
      // CameraShakeAnim, or this throws.
      var shakeAnimator = Camera.main.GetComponent<CameraShakeAnim>();
      shakeAnimator.PerformGenericShake(strength);
    }

    // Shakes the camera according to the provided shake name
    public void NamedShakeCamera(string name)
    {
      var shakeAnimator = Camera.main.GetComponent<CameraShakeAnim>();
      shakeAnimator.PerformNamedShake(name);
    }
  }
}
