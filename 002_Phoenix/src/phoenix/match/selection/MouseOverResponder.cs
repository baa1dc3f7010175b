/*
 * Works out which entity is under the pointer each frame and publishes it as ClickAndDrag's
 * moused-over target. The hovered entity comes from the cursor hit, or from the first press when
 * there is no cursor. It is kept only when the match is initialized, the entity is not in either
 * player's hand, and it yields selectable entities for the current selection choice.
 */
using solnerex.core;
using solnerex.core.input;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.match.clickanddrag;
using phoenix.match.selection.input;
using phoenix.util;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.match.selection
{
    public class MouseOverResponder: MonoBehaviour
    {
        private InputManager input;
        private Selection selection;
        private ClickAndDrag clickAndDrag;
        /// <summary>
        /// Reused scratch list filled by SelectableEntities and cleared at the end of every
        /// SetMouseOverTarget call.
        /// </summary>
        private List<EntityID> targets = new List<EntityID>();
        private AnimationMatchData match;

        private void Start()
        {
            input = Finder.FindOrThrow<InputManager>();
            selection = Finder.FindOrThrow<Selection>();
            clickAndDrag = Finder.FindOrThrow<ClickAndDrag>();
            match = AnimationMatchData.Find();
        }


        private void Update()
        {
            // The cursor takes priority over touches; only the first press is considered when
            // several are active.
            if (input.Cursor.HasValue)
            {
                EntityComponent target = SelectionUtil.GetEntityFromHit(input.Cursor.Value.Hit);
                SetMouseOverTarget(target);
            }
            else if (input.Presses.Count > 0)
            {
                EntityComponent target = SelectionUtil.GetEntityFromHit(input.Presses[0].Current.Hit);
                SetMouseOverTarget(target);
            }
            else
            {
                clickAndDrag.MousedOverTarget = null;
            }
        }

        /// <summary>
        /// While the match is missing or not yet initialized, the published target is left as it
        /// was rather than cleared.
        /// </summary>
        private void SetMouseOverTarget(EntityComponent target)
        {
            //HACK: It happens that the match is not initialized at this time so keep trying
            if (match == null)
                match = AnimationMatchData.Find();

            // Entities in either player's hand are never published as the moused-over target; for
            // them the previous target also stays in place.
            if (match != null && match.Initialized &&
                !match.Entities.Player1.Hand.Children.Contains(target) &&
                !match.Entities.Player2.Hand.Children.Contains(target))
            {
                SelectableEntities.GetSelectableEntities(targets, target, selection.CurrentChoice);

                // A target with no selectable entities for the current choice is published as
                // null.
                if (targets.Count > 0)
                {
                    clickAndDrag.MousedOverTarget = target;
                }
                else
                {
                    clickAndDrag.MousedOverTarget = null;
                }
            }
            targets.Clear();
        } 
    }
}
