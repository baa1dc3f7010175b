/*
 * Effect condition that, when onlyOnVisible is set, passes only for cards whose configuration has
 * Show true; when it is cleared, the condition always passes.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.util;
using phoenix.data;
using phoenix.renderer.configData;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class ShowEffectCondition : EffectCondition
    {
        [SerializeField]
        private bool onlyOnVisible = true;

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            return !onlyOnVisible || config.Show;
        }
    }
}
