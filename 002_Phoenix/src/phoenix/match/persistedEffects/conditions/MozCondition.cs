/*
 * Applies when the match configuration holds a MOZConfig whose IsMoz is set; a missing config
 * counts as false. The not flag inverts the result.
 */
using phoenix.renderer.configData;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public class MozCondition : EffectCondition
    {
        [SerializeField, Tooltip("Check to invert the condition."),]
        private bool not;

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            MOZConfig mozConfig = config.TryGetOne<MOZConfig>();
            return not != (mozConfig != null && mozConfig.IsMoz);
        }
    }
}
