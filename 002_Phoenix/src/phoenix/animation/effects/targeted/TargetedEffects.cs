/*
 * Scene entry point for targeted effects. CreateEffect builds a TargetedEffect and hands it to the
 * serialized TargetEffectRequester, then returns it so the caller can later resolve or terminate
 * that same object; the other calls forward directly.
 */
using UnityEngine;

using solnerex.core;
using solnerex.core.data.composition;

using phoenix.data.audio;

namespace phoenix.animation.effects.targeted
{
  internal class TargetedEffects : MonoBehaviour
  {
    /// <summary>
    /// Must be set in the inspector, since every method forwards to it.
    /// </summary>
    [SerializeField] private TargetEffectRequester effects;
    
    public TargetedEffect CreateEffect(DataComposition source,
                                       DataComposition target,
                                       string sourceType,
                                       string pendingType,
                                       string hitType,
                                       AbilitySoundFXValues soundFx)
    {
      var effect = new TargetedEffect(source, target, sourceType, pendingType, hitType, soundFx);
      effects.CreateEffect(effect);
      return effect;
    }

    public void ResolveEffect(TargetedEffect effect)
    {
      effects.ResolveEffect(effect);
    }

    public void Terminate(TargetedEffect effect)
    {
      effects.TerminateEffect(effect);
    }

    public void RemoveAll()
    {
      effects.RemoveAll();
    }

    public static TargetedEffects Find()
    {
      // Throws if no TargetedEffects exists rather than returning null.
      var effects = Finder.FindOrThrow<TargetedEffects>();

      return effects;
    }
  }
}
