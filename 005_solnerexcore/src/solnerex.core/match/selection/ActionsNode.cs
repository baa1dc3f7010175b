/*
 * Holds the player's choice of one action for an entity and links that choice to the chain of
 * target nodes. Select and Unselect record the choice and drop the cached first-target node.
 * NodeToAdvanceTo builds that node lazily through the factory and reuses it until the choice
 * changes. PeekNode builds a node for any offered action without recording it. Only targets
 * flagged Selected are chained.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.abilities;

namespace solnerex.core.match.selection
{
    /// The choice of the action an entity takes; the action's targets are chosen at the nodes after it.
    public class ActionsNode : IActionSelection
    {
        private readonly ISelectionNodeFactory factory;
        private readonly SelectionWithTargetsAndActionsNode root;
        private readonly IList<EntityAction> actions;
        private EntityAction selected;
        private TargetInfoNode firstTarget;

        public ActionsNode(ISelectionNodeFactory factory, SelectionWithTargetsAndActionsNode root, EntityID entity, IList<EntityAction> actions)
        {
            this.factory = factory;
            this.root = root;
            this.actions = actions;
            Entity = entity;
        }

        /// The entity whose action is chosen.
        public EntityID Entity { get; private set; }

        public IList<SelectableAction> AvailableAbilities { get { return actions.Select(a => a.SelectableAction).ToList(); } }

        public AbilityID SelectedAbility { get { return selected == null ? null : selected.ActionID; } }

        public ISelectionNode Parent { get { return root; } }

        public ISelectionRoot Root { get { return root; } }

        public bool MayCancel { get { return true; } }

        public bool MayAdvance { get { return selected != null; } }

        public void Select(AbilityID ability)
        {
            // An ability not among the actions leaves nothing selected, so MayAdvance becomes
            // false.
            selected = actions.FirstOrDefault(a => a.ActionID == ability);
            // Dropping the cache makes the next advance build the node for the new action instead
            // of reusing the old one's.
            firstTarget = null;
        }

        public void Unselect()
        {
            selected = null;
            firstTarget = null;
        }

        /// The node of the chosen action's first target, or null when it takes none.
        public ISelectionNode NodeToAdvanceTo()
        {
            if (firstTarget == null && selected != null)
            {
                firstTarget = firstTargetOf(selected);
            }
            return firstTarget;
        }

        public ISelectionNode PeekNode(AbilityID ability)
        {
            var action = actions.FirstOrDefault(a => a.ActionID == ability);
            return action == null ? null : firstTargetOf(action);
        }

        private TargetInfoNode firstTargetOf(EntityAction action)
        {
            var targets = action.Targets.Where(t => t.Selected).ToList();
            // For example, with selected targets A, B, C, this builds a cancellable node for A
            // whose parent is this node and whose subsequent targets are B and C. With no selected
            // targets it returns null.
            return targets.Count > 0 ? factory.GetSelection(targets[0], true, root, this, targets.Skip(1)) : null;
        }
    }
}
