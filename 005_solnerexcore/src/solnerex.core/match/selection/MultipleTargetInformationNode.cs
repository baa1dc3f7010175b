/*
 * Tracks the targets one source combatant has picked, offering the entities of the
 * ExternalAttackersBlockersTargetInfo entries in its target info that are not yet picked, until
 * NumberToSelect of them are chosen. Select and Unselect change the pick list and call the virtual
 * select and unselect hooks only when the list really changes, so a subclass hears of each pick or
 * removal once.
 */
using System.Collections.Generic;
using System.Linq;

namespace solnerex.core.match.selection
{
    /// The node choosing what one combatant (the source) targets; a game declares each choice in select and takes it
    /// back in unselect.
    public class MultipleTargetInformationNode : IEntityListSelection
    {
        private readonly ISelectionRoot root;
        private readonly ISelectionNode parent;
        private readonly MultipleTargetInformation targetInfo;
        /// <summary>
        /// Picks in the order they were made; PreviousSelections returns a copy, so changing that
        /// copy leaves this list as it is.
        /// </summary>
        private readonly List<EntityID> previousSelections = new List<EntityID>();

        public MultipleTargetInformationNode(ISelectionNodeFactory factory, ISelectionRoot root, ISelectionNode parent, MultipleTargetInformation targetInfo,
            EntityID source)
        {
            this.root = root;
            this.parent = parent;
            this.targetInfo = targetInfo;
            Source = source;
        }

        /// The combatant whose target is chosen.
        public EntityID Source { get; private set; }

        public IList<EntityID> AvailableSelections
        {
            get
            {
                // Once the count reaches MaxToSelect nothing is offered; otherwise only
                // ExternalAttackersBlockersTargetInfo targets count, minus those already picked.
                // For example, NumberToSelect 2 with targets A, B, C and A picked offers B and C;
                // after B is picked, the list is empty.
                return previousSelections.Count >= MaxToSelect ? new List<EntityID>() :
                    targetInfo.Targets.OfType<ExternalAttackersBlockersTargetInfo>().Select(t => t.Entity).Where(e => !previousSelections.Contains(e)).ToList();
            }
        }

        public IList<EntityID> PreviousSelections { get { return previousSelections.ToList(); } }

        public int MinToSelect { get { return 1; } }

        public int MaxToSelect { get { return targetInfo.NumberToSelect; } }

        public ISelectionRoot Root { get { return root; } }

        public ISelectionNode Parent { get { return parent; } }

        public bool MayCancel { get { return true; } }

        /// <summary>
        /// An entity that is not offered (already picked, of another target kind, or past the
        /// limit) is ignored, and the hook does not run for it.
        /// </summary>
        public void Select(EntityID entity)
        {
            if (AvailableSelections.Contains(entity))
            {
                previousSelections.Add(entity);
                select(entity);
            }
        }

        public void Unselect(EntityID entity)
        {
            // Remove returns false for an entity that was never picked, so unselect runs only for
            // a real removal.
            if (previousSelections.Remove(entity))
            {
                unselect(entity);
            }
        }

        public ISelectionNode PeekNode(EntityID entity)
        {
            // No further node follows a picked entity.
            return null;
        }

        protected virtual void select(EntityID selection)
        {
        }

        protected virtual void unselect(EntityID selection)
        {
        }

        /// The kind of the node, as the game names it.
        protected virtual string GetKind()
        {
            return "MultipleTargetInformation";
        }
    }
}
