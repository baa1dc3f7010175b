/*
 * Persisted effect with no exit animation: SelfDestruct calls Destroy on its game object straight
 * away.
 */
using UnityEngine;

namespace phoenix.match.persistedEffects.effects
{
    public class SimplePersistedEffect : PersistedEffect
    {

        public override void SelfDestruct()
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
