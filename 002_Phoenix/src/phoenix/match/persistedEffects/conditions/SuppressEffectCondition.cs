/*
 * Effect condition that checks whether the card's status data lists the chosen suppress effect,
 * matched with SuppressEffectComparer.Default.
 */
using solnerex.core.match;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using solnerex.core.util;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class SuppressEffectCondition : EffectCondition
    {
        [SerializeField]
        private bool not;

        [SerializeField]
        private SuppressEffects suppressEffect = SuppressEffects.Silenced;

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            // not = false requires the suppress effect to be present; not = true requires it to be
            // absent.
            return entity.Composition.GetOne<CardStatusData>().SuppressEffects.ArrayContains(suppressEffect, SuppressEffectComparer.Default) == !not;
        }
    }
}
