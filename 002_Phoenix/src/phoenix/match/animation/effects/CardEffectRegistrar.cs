using solnerex.core;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.animation.effects
{
    /// Hands the hits an entity takes to the effects playing on it: their Animator's "Hit" trigger, with the "Damage".
    public class CardEffectRegistrar : MonoBehaviour
    {
        public static CardEffectRegistrar Get()
        {
            return Finder.FindOrThrow<CardEffectRegistrar>();
        }

        public void ReportHit(EntityID entityID, int damage)
        {
            EntityComponent entity;
            // An unknown entity ID is ignored.
            if (!AnimationMatchData.Find().Entities.All.TryGetValue(entityID, out entity)) return;
            foreach (var effect in EffectManager.Get().EffectsOn(entity))
            {
                var animator = effect.gameObject.GetComponent<Animator>();
                // Effects without an Animator get nothing.
                if (animator != null)
                {
                    // Damage is set before Hit is triggered, so the transition fired by Hit
                    // already sees the new value.
                    animator.SetInteger("Damage", damage);
                    animator.SetTrigger("Hit");
                }
            }
        }
    }
}
