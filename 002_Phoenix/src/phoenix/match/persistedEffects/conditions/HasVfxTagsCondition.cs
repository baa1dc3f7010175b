/*
 * Checks an entity's VFX tag attribute against a configured tag list, either in any-of mode or
 * all-of mode. It counts tag matches and compares the count against a required number.
 */
using phoenix.attributes;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class HasVfxTagsCondition : EffectCondition
    {
        [SerializeField, Tooltip("Whether the condition applies based on any of the tags rather than all of the tags."),]
        private bool any;

        [SerializeField, Tooltip("The list of tags to check the entity for."),]
        private string[] requiredTags = new string[0];

        public override bool Applies(solnerex.core.match.EntityComponent entity, PhoenixMatchConfiguration config)
        {
            // In all-of mode, the matches must reach the list length: with required tags a,b and
            // entity tags a,c the count is 1 of 2, so the result is false. An empty list in all-of
            // mode needs zero matches, so it applies even to untagged entities. In any-of mode, an
            // empty list never applies.
            int remaining = any ? 1 : requiredTags.Length; // The "early-out" condition for reaching the return.

            int matches = 0;
            string[] entityTags = entity.GetAttribute<string[]>(PhoenixAttributes.VfxTags).Value;
            if (entityTags != null && entityTags.Length >= remaining)
            {
                for (int requiredI = 0; requiredI < requiredTags.Length; ++requiredI)
                {
                    for (int entityTagI = 0; entityTagI < entityTags.Length; ++entityTagI)
                    {
                        if (requiredTags[requiredI] == entityTags[entityTagI])
                        {
                            ++matches;
                            if (any)
                                break;
                        }
                    }
                }
            }

            return matches >= remaining;
        }
    }
}
