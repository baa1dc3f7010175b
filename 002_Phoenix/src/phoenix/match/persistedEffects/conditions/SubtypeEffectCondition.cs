/*
 * Effect condition that checks the card's type data for the chosen subtype; setting not makes it
 * pass only for cards without that subtype.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.util;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class SubtypeEffectCondition : EffectCondition
    {
        [SerializeField]
        private bool not;
        [SerializeField]
        Subtypes subType = Subtypes.Avatar;

        public override bool Applies(EntityComponent entity, renderer.configData.PhoenixMatchConfiguration config)
        {
            // Example: the default subtype with not false holds only for cards that have that
            // subtype.
            return entity.Composition.GetOne<CardTypeData>().HasSubtype(subType) == !not;
        }
    }
}
