/*
 * Tracks the entities the player has picked for one entity-list target, within that target's
 * minimum and maximum counts. Picks are kept in order. The available list shrinks as entities are
 * picked and becomes empty once the maximum is reached, so Select, which checks that list, refuses
 * further picks. Advancing is allowed once the minimum count is met.
 */
using System.Collections.Generic;
using System.Linq;

namespace solnerex.core.match.selection
{
    /// The node choosing a target of entities among those its information lists.
    public class EntityListTargetNode : TargetInfoNode, IEntityListSelection
    {
        private readonly EntityListTargetInformation targetInfo;
        private readonly List<EntityID> previousSelections = new List<EntityID>();

        public EntityListTargetNode(ISelectionNodeFactory factory, EntityListTargetInformation targetInfo, bool mayCancel, ISelectionRoot root,
            ISelectionNode parent, IEnumerable<TargetInformation> subsequent)
            : base(factory, targetInfo, mayCancel, root, parent, subsequent)
        {
            this.targetInfo = targetInfo;
        }

        public IList<EntityID> AvailableSelections
        {
            get
            {
                // For example, with list A, B, C, a maximum of 2 and A picked, this offers B and
                // C; once B is also picked, it offers nothing.
                return previousSelections.Count >= MaxToSelect ? new List<EntityID>() : targetInfo.EntityList.Where(e => !previousSelections.Contains(e)).ToList();
            }
        }

        public IList<EntityID> PreviousSelections { get { return previousSelections.ToList(); } }

        public int MinToSelect { get { return targetInfo.MinToSelect; } }

        public int MaxToSelect { get { return targetInfo.MaxToSelect; } }

        public override bool MayAdvance { get { return previousSelections.Count >= MinToSelect; } }

        public void Select(EntityID entity)
        {
            // Duplicates and unlisted entities are ignored, because picked entities drop out of
            // the available list.
            if (AvailableSelections.Contains(entity))
            {
                previousSelections.Add(entity);
            }
        }

        public void Unselect(EntityID entity)
        {
            // Removing an entity that was never picked does nothing.
            previousSelections.Remove(entity);
        }

        /// Choosing an entity of a target leads on to the action's next target.
        public ISelectionNode PeekNode(EntityID entity)
        {
            // The entity is not consulted: this returns the first of Children, or null when there
            // are none.
            return Children.FirstOrDefault();
        }
    }
}
