/*
 * Effect condition that matches on card color. It is true when the entity's CardColorsData has the
 * chosen color, and inverted when not is set, so not with a matching card gives false.
 */
using solnerex.core.match;
using phoenix.enums;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class ColorEffectCondition : EffectCondition
    {
        [SerializeField]
        private Colors color = Colors.Colorless;

        [SerializeField] private bool not;

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            bool hasColorInformation = entity.Composition.GetOne<CardColorsData>().Has(color);

            return hasColorInformation != not;
        }
    }
}
