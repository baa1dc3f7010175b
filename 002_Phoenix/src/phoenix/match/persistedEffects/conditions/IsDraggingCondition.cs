/*
 * Applies to the entity being dragged, or to every other entity when inverted, by comparing it
 * with the ClickAndDrag drag state. Applies depends on Start having already found that
 * ClickAndDrag.
 */
using phoenix.match.clickanddrag;
using phoenix.renderer.configData;
using solnerex.core;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class IsDraggingCondition : EffectCondition
    {
        [SerializeField, Tooltip("Check to invert the condition."),]
        private bool not;

        private ClickAndDrag clickAndDrag;

        private void Start()
        {
            Finder.FindOrThrow(out clickAndDrag);
        }

        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            return (entity == clickAndDrag.DraggedCard) == !not;
        }
    }
}
