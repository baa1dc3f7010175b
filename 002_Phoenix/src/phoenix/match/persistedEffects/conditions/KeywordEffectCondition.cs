/*
 * Effect condition that tests whether a card's text keywords include the chosen keyword, with not
 * inverting the result.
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
    public sealed class KeywordEffectCondition : EffectCondition
    {
        [SerializeField]
        bool not;
        [SerializeField]
        Keywords keyword = Keywords.Deadly;

        public override bool Applies(EntityComponent entity, renderer.configData.PhoenixMatchConfiguration config)
        {
            // Comparing against !not gives: not false and keyword present → true; not true and
            // keyword present → false; not true and keyword absent → true.
            return entity.Composition.GetOne<CardTextLookup>().Keywords.HasKeyword(keyword) == !not;
        }
    }
}
