using System;
using System.Collections.Generic;
using System.Linq;

namespace solnerex.core.match.selection
{
    /// The combat offer: the player picks entities to act (attackers or blockers), one by one, each with its target among
    /// the ones allowed for it; each pair is declared as it is made.
    public class MultipleSelectionWithTargetsNode : ISelectionRoot, IEntityListSelection
    {
        private readonly IDictionary<EntityID, IList<EntityID>> targetMap;
        private readonly Action<EntityID, EntityID> declare;
        private readonly List<EntityID> previousSelections = new List<EntityID>();
        private EntityID pending;
        private ISelectionNode current;

        public MultipleSelectionWithTargetsNode(IDictionary<EntityID, IList<EntityID>> targetMap, Action<EntityID, EntityID> declare)
        {
            this.targetMap = targetMap;
            this.declare = declare;
            current = this;
        }

        public IList<EntityID> AvailableSelections
        {
            get { return targetMap.Keys.Where(source => !previousSelections.Contains(source)).ToList(); }
        }

        /// The entities that have acted, with their targets declared.
        public IList<EntityID> PreviousSelections { get { return previousSelections.ToList(); } }

        public ISelectionRoot Root { get { return this; } }

        public ISelectionNode Parent { get { return null; } }

        /// The player may declare no entity at all.
        public int MinToSelect { get { return 0; } }

        /// The offer itself is answered, not taken back.
        public bool MayCancel { get { return false; } }

        public ISelectionNode Current { get { return current; } }

        public void Select(EntityID entity)
        {
            if (AvailableSelections.Contains(entity))
            {
                pending = entity;
            }
        }

        public void Unselect(EntityID entity)
        {
            previousSelections.Remove(entity);
        }

        /// With an entity picked, the choice goes on to its target; with its target picked, back to the next entity.
        public void Advance()
        {
            if (pending != null)
            {
                current = new TargetChoice(this, pending);
                pending = null;
            }
            else
            {
                current = this;
            }
            Selection.Get().CurrentChoice = current;
        }

        /// From an entity's target choice, back to picking an entity (the entity is not declared).
        public void Cancel()
        {
            pending = null;
            current = this;
            Selection.Get().CurrentChoice = current;
        }

        private sealed class TargetChoice : IEntityListSelection
        {
            private readonly MultipleSelectionWithTargetsNode root;
            private readonly EntityID source;

            public TargetChoice(MultipleSelectionWithTargetsNode root, EntityID source)
            {
                this.root = root;
                this.source = source;
            }

            public IList<EntityID> AvailableSelections { get { return root.targetMap[source]; } }

            public ISelectionRoot Root { get { return root; } }

            public ISelectionNode Parent { get { return root; } }

            /// The entity's one target, once picked, is declared at once.
            public IList<EntityID> PreviousSelections { get { return new List<EntityID>(); } }

            public int MinToSelect { get { return 1; } }

            public bool MayCancel { get { return true; } }

            public void Select(EntityID entity)
            {
                if (AvailableSelections.Contains(entity) && !root.previousSelections.Contains(source))
                {
                    root.previousSelections.Add(source);
                    root.declare(source, entity);
                }
            }
        }
    }
}
