/*
 * Effect condition that checks whether the card's status data contains the chosen status, matched
 * with StatusesComparer.Default.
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
    public sealed class StatusEffectCondition : EffectCondition
    {
        [SerializeField]
        private bool not;

        [SerializeField]
        private Statuses status = Statuses.Stunned;

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            // Equal to !not, so it is true when the presence of the status matches the wanted
            // state; not = true makes the condition hold for cards lacking the status.
            return entity.Composition.GetOne<CardStatusData>().CardStatuses.ArrayContains(status, StatusesComparer.Default) == !not;
        }
    }
}
