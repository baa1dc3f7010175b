using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.match.selection.messages;

namespace solnerex.core.match.selection
{
    /// The combat offer: the player picks entities to act (attackers or blockers), one by one, each with its target among
    /// the ones allowed for it; each pair is declared as it is made.
    public class MultipleSelectionWithTargetsNode : ISelectionRoot, IEntityListSelection
    {
        private readonly IDictionary<EntityID, IList<EntityID>> targetMap;
        private readonly Action<EntityID, EntityID> declare;
        private readonly IDictionary<EntityID, MultipleTargetInformation> infoMap;
        private readonly ISelectionNodeFactory factory;
        private readonly List<KeyValuePair<EntityID, IEntityListSelection>> children = new List<KeyValuePair<EntityID, IEntityListSelection>>();
        private EntityID pending;
        private ISelectionNode current;

        public MultipleSelectionWithTargetsNode(IDictionary<EntityID, IList<EntityID>> targetMap, Action<EntityID, EntityID> declare)
        {
            this.targetMap = targetMap;
            this.declare = declare;
            current = this;
        }

        /// The offer of the server's message: each combatant's target is chosen at the node the factory builds for it.
        public MultipleSelectionWithTargetsNode(MultipleSelectionWithTargetsRequired message, ISelectionNodeFactory factory)
        {
            infoMap = message.TargetMap;
            Prompt = message.Prompt;
            this.factory = factory;
            targetMap = infoMap.ToDictionary(p => p.Key, p => (IList<EntityID>)p.Value.Targets.OfType<ExternalAttackersBlockersTargetInfo>().Select(t => t.Entity).ToList());
            current = this;
        }

        public localization.LocalizableText Prompt { get; private set; }

        public IList<EntityID> AvailableSelections
        {
            get { return targetMap.Keys.Where(source => !PreviousSelections.Contains(source)).ToList(); }
        }

        /// The entities that have acted, with their targets declared.
        public IList<EntityID> PreviousSelections
        {
            get { return children.Where(c => c.Value.PreviousSelections.Count > 0).Select(c => c.Key).ToList(); }
        }

        public ISelectionRoot Root { get { return this; } }

        public ISelectionNode Parent { get { return null; } }

        /// The player may declare no entity at all.
        public int MinToSelect { get { return 0; } }

        public int MaxToSelect { get { return targetMap.Count; } }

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

        /// Takes back the entity's declaration.
        public void Unselect(EntityID entity)
        {
            foreach (var child in children.Where(c => c.Key == entity).ToList())
            {
                foreach (var target in child.Value.PreviousSelections)
                {
                    child.Value.Unselect(target);
                }
                children.Remove(child);
            }
        }

        public ISelectionNode PeekNode(EntityID entity)
        {
            return null;
        }

        public ISelectionNode NodeToAdvanceTo()
        {
            return pending != null ? childFor(pending) : null;
        }

        /// With an entity picked, the choice goes on to its target; with its target picked, back to the next entity.
        public void Advance()
        {
            if (pending != null)
            {
                children.RemoveAll(c => c.Key == pending);
                var child = childFor(pending);
                children.Add(new KeyValuePair<EntityID, IEntityListSelection>(pending, child));
                current = child;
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

        private IEntityListSelection childFor(EntityID source)
        {
            return factory != null ? (IEntityListSelection)factory.GetSelection(infoMap[source], source, this, this) : new TargetChoice(this, source);
        }

        private sealed class TargetChoice : IEntityListSelection
        {
            private readonly MultipleSelectionWithTargetsNode root;
            private readonly EntityID source;
            private EntityID target;

            public TargetChoice(MultipleSelectionWithTargetsNode root, EntityID source)
            {
                this.root = root;
                this.source = source;
            }

            public IList<EntityID> AvailableSelections { get { return target == null ? root.targetMap[source] : new List<EntityID>(); } }

            public ISelectionRoot Root { get { return root; } }

            public ISelectionNode Parent { get { return root; } }

            /// The entity's one target, once picked (and declared at once).
            public IList<EntityID> PreviousSelections { get { return target == null ? new List<EntityID>() : new List<EntityID> { target }; } }

            public int MinToSelect { get { return 1; } }

            public int MaxToSelect { get { return 1; } }

            public bool MayCancel { get { return true; } }

            public void Select(EntityID entity)
            {
                if (AvailableSelections.Contains(entity))
                {
                    target = entity;
                    root.declare(source, entity);
                }
            }

            public void Unselect(EntityID entity)
            {
                if (target == entity)
                {
                    target = null;
                }
            }

            public ISelectionNode PeekNode(EntityID entity)
            {
                return null;
            }
        }
    }
}
