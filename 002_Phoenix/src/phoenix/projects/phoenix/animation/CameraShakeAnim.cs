using System;
using UnityEngine;

namespace phoenix.projects.phoenix.animation
{
  /// Shakes the camera it sits on: the camera swings around its rest position, less and less, for the shake's time.
  /// A generic shake grows with its strength; a named one is one of the shakes set on it.
  public class CameraShakeAnim : MonoBehaviour
  {
    [Serializable]
    public class NamedShake
    {
      public string Name;
      public float Magnitude = 0.1f;
      public float Duration = 0.3f;
    }

    [SerializeField] private NamedShake[] namedShakes = new NamedShake[0];
    [SerializeField] private float magnitudePerStrength = 0.02f;
    [SerializeField] private float genericDuration = 0.3f;
    [SerializeField] private float swingsPerSecond = 20f;
    [SerializeField] private float avatarDeathMagnitude = 0.3f;
    [SerializeField] private float avatarDeathDuration = 1f;

    /// Sent as a shake starts, with its strength (the generic shake's strength its magnitude stands for).
    public event Action<int> CameraShakeStarted;

    private Vector3 restPosition;
    private float magnitude;
    private float duration;
    private float elapsed;

    public void PerformGenericShake(int strength)
    {
      shake(strength * magnitudePerStrength, genericDuration);
    }

    /// A player's avatar took the damage: the shake grows with it.
    public void PerformAvatarDamagedShake(int damage)
    {
      shake(damage * magnitudePerStrength, genericDuration);
    }

    /// A unit took the damage: half the shake an avatar's would be.
    public void PerformNonAvatarEntityDamagedShake(int damage)
    {
      shake(damage * magnitudePerStrength * 0.5f, genericDuration);
    }

    /// A player's avatar died: the longest, strongest shake.
    public void AvatarDeath()
    {
      shake(avatarDeathMagnitude, avatarDeathDuration);
    }

    public void PerformNamedShake(string name)
    {
      // If names repeat, the first shake with the matching name wins.
      var named = Array.Find(namedShakes, s => s.Name == name);
      if (named == null)
      {
        Debug.LogWarningFormat("No camera shake named {0}", name);
        return;
      }
      shake(named.Magnitude, named.Duration);
    }

    private void shake(float shakeMagnitude, float shakeDuration)
    {
      // Only a shake that starts from rest records the rest position, so an overlapping shake
      // still returns the camera to where it was before the first one.
      if (duration <= 0f) restPosition = transform.localPosition;
      magnitude = shakeMagnitude;
      duration = shakeDuration;
      elapsed = 0f;
      // The reported strength is magnitude over magnitudePerStrength, rounded. With 0.02,
      // AvatarDeath's 0.3 reports 15, and a unit hit of 4 gives 0.04, which reports 2.
      if (CameraShakeStarted != null) CameraShakeStarted(Mathf.RoundToInt(shakeMagnitude / magnitudePerStrength));
    }

    private void Update()
    {
      if (duration <= 0f) return;
      elapsed += Time.deltaTime;
      if (elapsed >= duration)
      {
        // A duration of 0 marks rest, and the camera snaps back exactly to its rest position.
        duration = 0f;
        transform.localPosition = restPosition;
        return;
      }
      // Fade falls linearly from 1 to 0; at 0.15 s of a 0.3 s shake the swing is half size.
      float fade = 1f - elapsed / duration;
      // swingsPerSecond full sine cycles a second; 20 gives a period of 0.05 s.
      float swing = Mathf.Sin(elapsed * swingsPerSecond * 2f * Mathf.PI);
      // The vertical swing is half the horizontal one, and z is untouched.
      transform.localPosition = restPosition + new Vector3(swing, swing * 0.5f, 0f) * magnitude * fade;
    }
  }
}
