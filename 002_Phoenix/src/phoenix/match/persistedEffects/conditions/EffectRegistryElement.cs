/*
 * Groups the EffectCondition components on its own GameObject under one effect name and reports
 * whether all of them hold for an entity. EffectConditionAsserter reads OnlyOnVisible both to skip
 * hidden cards before calling Applies and to drop entries once a card is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    class EffectRegistryElement : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The file name of the persisted effect prefab to be loaded from resources.")]
        string effectName = string.Empty;

        [SerializeField]
        [Tooltip("Whether or not the entity has to be visible for this effect")]
        bool onlyOnVisible = true;

        List<EffectCondition> conditions;

        void OnEnable()
        {
            if (conditions == null)
            {
                // The list is reused across enables, and GetComponents refills it with every
                // EffectCondition on this GameObject, so conditions added or removed while
                // disabled are picked up on the next enable.
                conditions = new List<EffectCondition>(4);
            }
            else
            {
                conditions.Clear();
            }

            GetComponents(conditions);
        }

        public string EffectName { get { return effectName; } }

        //Can be overriden by individual condition types, but this is such an
        //important field that it needs to be here.
        public bool OnlyOnVisible { get { return onlyOnVisible; } }

        /// <summary>
        /// Logical AND of the attached conditions that stops at the first failure; with no
        /// conditions attached it returns true. For example, a keyword condition that passes and a
        /// mode condition that fails give false.
        /// </summary>
        public bool Applies(solnerex.core.match.EntityComponent entity, phoenix.renderer.configData.PhoenixMatchConfiguration config)
        {
            bool apply = true;
            for (int i = 0; i < conditions.Count; i++)
            {
                if (!conditions[i].Applies(entity, config))
                {
                    apply = false;
                    break;
                }
            }

            return apply;
        }
    }
}
