/*
 * Static helpers for the selection flow of a match. They gather entity IDs chosen at earlier steps
 * of a chain of selection nodes, filter a selection's offered actions into attack, targeting and
 * untargeted activated groups, and work out the select or unselect hint and hint strength shown
 * for an entity. They can also back a selection root out by cancelling steps and tell whether an
 * entity list choice is partly filled.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using solnerex.core.input;
using solnerex.core.match.ability;
using solnerex.core.subscriptions;
using phoenix.match;
using proto.match.enums;
using phoenix.match.selection;
using phoenix.data;
using phoenix.match.delorean;

namespace phoenix.util {
    public static class SelectionUtil {
        /// <summary>
        /// Builds a fresh list through the collecting overload below, so IDs from the root-most
        /// step come first.
        /// </summary>
        public static IEnumerable<EntityID> GetAllPriorSelections(this ISelectionNode selection) {
            var selections = new List<EntityID>();
            selection.GetAllPriorSelections(selections);
            return selections;
        }

        /// <summary>
        /// Recursion stops at a null node, and each parent is walked before the node's own IDs are
        /// added, which keeps earlier steps first. Only nodes that are IEntityListSelection add
        /// anything, and duplicates are kept.
        /// </summary>
        public static void GetAllPriorSelections(this ISelectionNode selection, ICollection<EntityID> selections) {
            if (selection != null) {
                selection.Parent.GetAllPriorSelections(selections);
                var list = selection as IEntityListSelection;
                if (list != null) {
                    for (var i = 0; i < list.PreviousSelections.Count; i += 1) {
                        selections.Add(list.PreviousSelections[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every ID from selectionsListToCheck that matches one of rootEntity's children, once
        /// per occurrence in that list. Nothing is added when the root is a player or field.
        /// </summary>
        public static void GetChildIntersection(IList<EntityID> entities, EntityComponent rootEntity, IEnumerable<EntityID> selectionsListToCheck) {
            if (!rootEntity.IsPlayer() && !rootEntity.IsField()) {
                var children = rootEntity.Children;
                foreach (var selectedEntityID in selectionsListToCheck)
                {
                    for (var j = 0; j < children.Count; j++)
                    {
                        if (children[j].EntityID == selectedEntityID)
                        {
                            entities.Add(selectedEntityID);
                        }
                    }
                }
            }
        }

        public static EntityComponent GetEntityFromHit(InputHit? hit) {
            // Hit providers carrying an IgnoreClicks component are filtered out.
            return hit.GetDataFromHit<EntityComponent>(provider => provider.GetComponent<IgnoreClicks>() == null);
        }
        
        public static void GetTargetingEntities(List<EntityID> entities, EntityID entity) {
            AnimationMatchData.Find().StackEffects.GetTargetingEntities(entity, entities);
        }
        
        public static IEnumerable<SelectableAction> AttackActions(this IActionSelection selection) {
            return selection.AvailableAbilities.Where(IsAttackAction);
        }

        public static IEnumerable<SelectableAction> TargetingActions(this IActionSelection selection) {
            return selection.AvailableAbilities.Where(choice => choice.Targets.Count > 0);
        }

        public static IEnumerable<SelectableAction> NonAttackTargetingActions(this IActionSelection selection) {
            return selection.AvailableAbilities.Where(choice => choice.Targets.Count > 0 && !IsAttackAction(choice));
        }

        /// <summary>
        /// Keeps only untargeted actions; KILLER-triggered ones count only when includeKiller is
        /// true.
        /// </summary>
        public static IEnumerable<SelectableAction> ActivatedAbilities(this IActionSelection selection, bool includeKiller) {
            return selection.AvailableAbilities.Where(choice => choice.Targets.Count == 0
              && (choice.TriggerType == AbilityTriggerType.ACTIVATED
                || (includeKiller && choice.TriggerType == AbilityTriggerType.KILLER)));
        }

        public static IEnumerable<SelectableAction> TargetingActivatedAbilities(this IActionSelection selection, bool includeKiller) {
            // Takes the untargeted activated set above and drops cancel choices.
            return selection.ActivatedAbilities(includeKiller).Where(choice => !choice.IsCancel);
        }

        public static IEnumerable<SelectableAction> NonTargetingActivatedAbilities(this IActionSelection selection) {
            // Keeps only the cancel choices, with KILLER triggers always included.
            return selection.ActivatedAbilities(true).Where(choice => choice.IsCancel);
        }

        /// <summary>
        /// Returns true for an empty ability list as well.
        /// </summary>
        public static bool ContainsOnlyUnitAttacks(this IActionSelection selection) {
            foreach (var choice in selection.AvailableAbilities) {
                if (choice.ActionID != SelectionConstants.AttackAbility) {
                    return false;
                }
            }
            return true;
        }

        public static MatchHint HintFor(EntityID entity, Selection selection, HashSet<EntityID> available, HashSet<EntityID> previous, AttackEffects attackEffects, SelectionTimeline timeline) {
            var hint = MatchHint.NONE;
            EntityComponent component;
            if (timeline.Entities.All.TryGetValue(entity, out component)) {
                // Because && binds tighter than ||, either branch alone gives Unselect. One branch
                // is a previously chosen entity that is neither attacking nor defending. The other
                // is an available entity in a hand while the current choice is not the current
                // offer. Entities missing from the timeline stay NONE.
                if (previous.Contains(entity) && !attackEffects.IsAttacking(entity) && !attackEffects.IsDefending(entity) || (available.Contains(entity) && selection.CurrentChoice != selection.CurrentOffer && component.Parent.IsHand())) {
                    hint = MatchHint.Unselect;
                }
                else if (available.Contains(entity)) {
                    hint = MatchHint.Select;
                }
            }
            return hint;
        }

        private static bool IsAttackAction(SelectableAction choice) {
            return choice.ActionID == SelectionConstants.AttackAbility;
        }

        public static TargetStrength HintStrength(EntityID entity, ISelectionNode currentChoice, HashSet<EntityID> available) {
            TargetStrength strength;
            var hinter = currentChoice as IHintedEntitySelection;
            // Strength comes from the current node only when it can hint and the entity is
            // available; otherwise it is Normal.
            if (hinter != null && available.Contains(entity))
            {
                strength = hinter.HintStrength(entity);
            }
            else
            {
                strength = TargetStrength.Normal;
            }

            return strength;
        }

        public static void CancelToStart(this ISelectionRoot root) {
            // Each Cancel is expected to move Current back a step. The loop halts at the root or
            // at the first step that may not be cancelled.
            while (root.Current.MayCancel && root.Current != root) {
                root.Cancel();
            }
        }

        public static bool IsCompulsoryChoice(this IEntityListSelection choice)
        {
            if (choice == null) {
                return false;
            }

            var selectedEntityCount = choice.PreviousSelections.Count;
            // True only for a partly made choice: with MinToSelect 3, one pick gives true, while
            // zero or three picks give false. A null choice gives false.
            return selectedEntityCount > 0 && selectedEntityCount < choice.MinToSelect;
        }
    }
}
