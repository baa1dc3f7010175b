/*
 * Base class for components that decide, per entity and match configuration, whether a persisted
 * effect applies.
 */
using solnerex.core.match;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public abstract class EffectCondition : MonoBehaviour
    {
        public abstract bool Applies(EntityComponent entity, PhoenixMatchConfiguration config);
    }
}
