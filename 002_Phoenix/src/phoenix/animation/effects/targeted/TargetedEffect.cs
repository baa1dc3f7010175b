/*
 * Describes one card-to-card effect by the names of its source, pending and hit visuals plus
 * optional sounds. It reports progress through the EffectInstance that TargetEffectRequester
 * attaches. The state properties read Instance without a check, so Instance must be assigned
 * first.
 */
using solnerex.core.data.composition;

using phoenix.data.audio;

namespace phoenix.animation.effects.targeted
{
  // A possibly-complex visual effect that takes place "targeting" one card to another.
  internal class TargetedEffect
  {
    public readonly string HitType;
    public readonly string PendingType;
    public readonly DataComposition Source;
    public readonly string SourceType;
    public readonly DataComposition Target;
    public readonly AbilitySoundFXValues SoundFX;

    public EffectInstance Instance;

    public TargetedEffect(DataComposition source,
                          DataComposition target,
                          string sourceType,
                          string pendingType,
                          string hitType,
                          AbilitySoundFXValues soundFX)
    {
      Source = source;
      Target = target;
      SourceType = sourceType;
      PendingType = pendingType;
      HitType = hitType;
      // True when any of the three names is non-empty; an effect with none is never Blocking or
      // Alive.
      HasEffect = !string.IsNullOrEmpty(SourceType) ||
                  !string.IsNullOrEmpty(PendingType) ||
                  !string.IsNullOrEmpty(HitType);
      SoundFX = soundFX;
    }

    public bool InFlight
    {
      // Read as (projectile in flight) or (source blocking), since && binds tighter than ||.
      get { return Instance.Projectile != null && Instance.Projectile.InFlight || 
                   Instance.Source != null && Instance.Source.Blocking; }
    }

    public bool Resolved
    {
      // Unlike Blocking, this ignores HasEffect.
      get { return !Instance.Hit.Blocking; }
    }

    // a blocking effect is a priority, it should be rendered before any non blocking effects in the queue.
    public bool Blocking
    {
      get
      {
        var result = HasEffect && Instance.Hit.Blocking;
        return result;
      }
    }

    public bool Alive
    {
      get
      {
        var result = HasEffect && !Instance.Hit.Complete;
        return result;
      }
    }

    public bool HasEffect { get; private set; }
  }
}
