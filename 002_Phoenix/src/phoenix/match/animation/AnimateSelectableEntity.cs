using System.Collections.Generic;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using phoenix.util;
using UnityEngine;
using solnerex.core;

namespace phoenix.match.animation {
    /// <summary>
    /// An animated view which animates a bool parameter on an animator based on whether or not the view's host entity
    /// represents a valid selection in the active selection process. Additionally, the view can animate
    /// one or more parameters based on the hint strength set by the selection process for the host entity.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimateSelectableEntity : Subscriber<EntityComponent> {
        Animator animator;
        Selection selection;
        bool wasSelectable;

        [SerializeField, Tooltip("The boolean anim parameter to set based on whether the entity is a valid selection.")]
        string animParamName = "selectableEntity";

        [SerializeField, Tooltip("The list of additional parameters to set based on the hint strength of the entity.")]
        HintParam[] hintParams = new HintParam[0];

        [System.Serializable]
        public struct HintParam {
            public TargetStrength HintStrength;
            public string ParamName;
        }

        readonly HashSet<EntityID> availableEntitySelections = new HashSet<EntityID>();

        protected override void start() {
            base.start();
            animator = GetComponent<Animator>();
            Finder.FindOrThrow(out selection);
        }

        protected override void update() {
            base.update();

            IEntityListSelection listSelection = selection.CurrentChoice as IEntityListSelection;
            // The entity counts as selectable only if there is a model and an entity-list choice
            // containing its ID. Any other kind of choice counts as not selectable.
            bool isSelectable = model != null && listSelection != null && listSelection.AvailableSelections.Contains(model.EntityID);
            // Parameters are written only when selectability flips. A change in hint strength
            // while selectability stays the same is not applied.
            if (isSelectable != wasSelectable) {

                animator.SetBool(animParamName, isSelectable);

                // Rebuilt from the current choice so HintStrength sees the up-to-date available
                // set.
                availableEntitySelections.Clear();

                if (listSelection != null)
                {
                    foreach (EntityID availableSelection in listSelection.AvailableSelections)
                    {
                        availableEntitySelections.Add(availableSelection);
                    }
                }

                // Without a model, hintStrength stays null, and every hint parameter is set false.
                TargetStrength? hintStrength = null;
                if (model != null) {
                    hintStrength = SelectionUtil.HintStrength(model.EntityID, selection.CurrentChoice, availableEntitySelections);
                }
                
                hintParams.ForEach(a => {
                    // Only parameters whose strength equals the current hint are set true. All the
                    // others are set false.
                    animator.SetBool(a.ParamName, a.HintStrength == hintStrength);
                });
            }
            wasSelectable = isSelectable;
        }
    }
}
