/*
 * Applies to entities whose card type rarity equals the configured rarity, and the not flag flips
 * the result.
 */
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.renderer.configData;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class RarityCondition : EffectCondition
    {
        [SerializeField, Tooltip("Whether to invert the condition."),]
        private bool not;

        [SerializeField, Tooltip("The rarity for which the condition should apply."),]
        private Rarities rarity = Rarities.Common;

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            Rarities? configRarity = entity.Composition.GetOne<CardTypeData>().Rarity;
            // A card without a rarity never matches, so it fails normally and passes when
            // inverted.
            return (configRarity == rarity && configRarity.HasValue) == !not;
        }
    }
}
