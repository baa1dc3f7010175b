/*
 * Applies to a hand or deck entity that the current selection offer lists and whose offer node is
 * an action selection. The not flag flips every outcome.
 */
using phoenix.data;
using phoenix.renderer.configData;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class IsPlayableCondition : EffectCondition
    {
        [SerializeField, Tooltip("Check to invert the condition."),]
        private bool not;

        private Selection selection;

        private void Start()
        {
            Finder.FindOrThrow(out selection);
        }

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            // An entity outside hand and deck, or missing from a list offer, counts as not
            // playable. Returning not therefore gives false normally and true when inverted.
            if (!EntityUtil.IsHand(entity.Parent) && !EntityUtil.IsDeck(entity.Parent))
                return not;

            IEntityListSelection offer = selection.CurrentOffer as IEntityListSelection;
            if (offer == null || !offer.AvailableSelections.Contains(entity.EntityID))
                return not;

            return (offer.PeekNode(entity.EntityID) is IActionSelection) != not;
        }
    }
}
