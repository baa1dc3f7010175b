/*
 * Holds the parts of one targeted effect: a source object, the main projectile, the impact Hit and
 * an optional pre-hit projectile. Completion is taken entirely from the Hit. Resolve finishes the
 * projectile and retires the source. Terminate tears down every part at once. PreHitSource is not
 * set by the constructor; it stays null until assigned from outside, and the destroy helper skips
 * it while it is null.
 */
using solnerex.core.animation;
using UnityEngine;
using phoenix.match.animation.effects;

namespace phoenix.animation.effects.targeted
{
    internal class EffectInstance
    {
        public readonly TargetedEffect Effect;
        public readonly Hit Hit;
        public readonly Projectile PreHitProjectile;
        public readonly Projectile Projectile;
        public readonly GameObject PreHitSourcePrefab;
        public EffectObject PreHitSource;
        public readonly EffectObject Source;

        public EffectInstance(TargetedEffect effect, GameObject source, Projectile projectile, Hit hit, Projectile preHitProjectile, GameObject preHitSource)
        {
            this.Effect = effect;
            // Only the source is wrapped here; the pre-hit prefab is kept raw in
            // PreHitSourcePrefab.
            this.Source = new EffectObject(source);
            this.Projectile = projectile;
            this.Hit = hit;
            this.PreHitProjectile = preHitProjectile;
            this.PreHitSourcePrefab = preHitSource;
        }

        public bool Completed
        {
            get { return this.Hit.Complete; }
        }

        public void Resolve()
        {
            this.Projectile.Complete();
            // Unity's overloaded null check also treats an already destroyed object as null, so a
            // source removed earlier is skipped.
            if(this.Source.gameObject != null)
            {
                // A source with an Animator is left alive with its "Resolving" bool set. A source
                // without one is destroyed immediately.
                if(Source.gameObject.GetComponent<Animator>() != null)
                {
                    Source.gameObject.GetComponent<Animator>().SetBool("Resolving", true);
                }
                else
                {
                    UnityEngine.Object.Destroy(Source.gameObject);
                }
            }
        }

        public void Terminate()
        {
            destroy(this.Source);
            destroy(this.PreHitSource);
            this.PreHitProjectile.Terminate();
            this.Projectile.Terminate();
            this.Hit.Terminate();
        }
        
        /// <summary>
        /// Null-tolerant wrapper, needed because PreHitSource may never have been assigned.
        /// </summary>
        private static void destroy(EffectObject effect)
        {
            if(effect != null)
            {
                effect.Destroy();
            }
        }
    }
}
