/*
 * Runs the priority offer as a chain of nodes. The root offers each entity in TargetMap, and
 * picking one builds its ActionsNode. Advance moves current along each node's NodeToAdvanceTo and
 * publishes every step to Selection.CurrentChoice. When no next node exists and the current one
 * may advance, answer walks the chain after the actions node, collects each entity-list node's
 * picks, and writes the response through SessionProvider. Cancel steps back through Parent, and
 * returning to the root clears the pick.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.match.selection.messages;
using solnerex.core.session;

namespace solnerex.core.match.selection
{
    /// The offer of priority: the player picks an entity, then its action, then the action's targets; advancing past the
    /// last of them (or with no entity picked, passing) answers the offer.
    public class SelectionWithTargetsAndActionsNode : ISelectionRoot, IHintedEntitySelection
    {
        private readonly SelectionWithTargetsAndActionsRequired message;
        private readonly ISelectionNodeFactory factory;
        /// <summary>
        /// The picked entity, or null; actions is the node built for it, and current is the node
        /// being answered, which starts at this root.
        /// </summary>
        private EntityID chosen;
        private ActionsNode actions;
        private ISelectionNode current;

        public SelectionWithTargetsAndActionsNode(SelectionWithTargetsAndActionsRequired message, ISelectionNodeFactory factory)
        {
            this.message = message;
            this.factory = factory;
            current = this;
        }

        /// Each entity's actions.
        public IList<EntityAction> TargetMap { get { return message.TargetMap; } }

        public bool StackEmpty { get { return message.StackEmpty; } }

        public localization.LocalizableText Prompt { get { return message.Prompt; } }

        public IList<EntityID> AvailableSelections
        {
            // At most one entity can be picked, so after a pick nothing is offered; before it,
            // each entity appears once, because TargetMap may hold several entries for the same
            // entity.
            get { return chosen != null ? new List<EntityID>() : TargetMap.Select(a => a.EntityID).Distinct().ToList(); }
        }

        public IList<EntityID> PreviousSelections
        {
            get { return chosen == null ? new List<EntityID>() : new List<EntityID> { chosen }; }
        }

        public int MinToSelect { get { return 0; } }

        public int MaxToSelect { get { return 1; } }

        public ISelectionNode Parent { get { return null; } }

        public ISelectionRoot Root { get { return this; } }

        public bool MayCancel { get { return false; } }

        public ISelectionNode Current { get { return current; } }

        public TargetStrength HintStrength(EntityID entity)
        {
            // An entity with several entries takes its highest hint by enum value; one absent from
            // TargetMap gets NONE, which DefaultIfEmpty supplies so Max is not called on an empty
            // sequence.
            return TargetMap.Where(a => a.EntityID == entity).Select(a => a.Hint).DefaultIfEmpty(TargetStrength.NONE).Max();
        }

        public void Select(EntityID entity)
        {
            if (AvailableSelections.Contains(entity))
            {
                chosen = entity;
                // Picking builds the actions node but leaves current at the root until Advance
                // moves to it.
                actions = (ActionsNode)PeekNode(entity);
            }
        }

        public void Unselect(EntityID entity)
        {
            if (chosen == entity)
            {
                chosen = null;
                actions = null;
                // Current is reset too, so any deeper node in progress is dropped along with the
                // pick.
                current = this;
            }
        }

        public ISelectionNode PeekNode(EntityID entity)
        {
            var entityActions = TargetMap.Where(a => a.EntityID == entity).ToList();
            return entityActions.Count == 0 ? null : new ActionsNode(factory, this, entity, entityActions);
        }

        public ISelectionNode NodeToAdvanceTo()
        {
            // With no pick this is null, so Advance from the root answers at once (a pass) if the
            // root may advance.
            return actions;
        }

        /// On to the next choice; past the last one (or with nothing picked), the offer is answered.
        public void Advance()
        {
            var next = current.NodeToAdvanceTo();
            if (next != null)
            {
                // CurrentChoice is set after current, so its responders see the node just moved
                // to.
                current = next;
                Selection.Get().CurrentChoice = current;
            }
            else if (current.MayAdvance)
            {
                answer();
            }
        }

        /// Back from the current choice to the one before it.
        public void Cancel()
        {
            // At the root there is nothing to go back to, since the root cannot be cancelled.
            if (current == this)
            {
                return;
            }
            current = current.Parent;
            if (current == this)
            {
                // Backing out to the root also clears the pick, so the entity list is offered
                // again.
                chosen = null;
                actions = null;
            }
            Selection.Get().CurrentChoice = current;
        }

        private void answer()
        {
            var targets = new List<EntityListTargetResponse>();
            // Starts at the node after the actions node, where the chosen action's targets begin,
            // and follows the chain. Nodes that are not entity lists add nothing, and each list
            // adds one EntityListTargetResponse, so Targets keeps the chain's order.
            for (var node = actions != null ? actions.NodeToAdvanceTo() : null; node != null; node = node.NodeToAdvanceTo())
            {
                var list = node as IEntityListSelection;
                if (list != null)
                {
                    targets.Add(new EntityListTargetResponse { EntityList = list.PreviousSelections.ToArray() });
                }
            }
            // For a pass, EntityID and ActionID stay null and Targets is empty; Counter repeats
            // the offer's number so the answer matches the offer.
            Finder.FindOrThrow<SessionProvider>().Write(new SelectionWithTargetsAndActionsMade
            {
                GameID = message.GameID,
                Counter = message.Counter,
                EntityID = chosen,
                ActionID = actions != null ? actions.SelectedAbility : null,
                Targets = targets.ToArray(),
            });
        }
    }
}
