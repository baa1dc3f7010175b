using System.Collections.Generic;

namespace solnerex.core.match.selection
{
    /// A choice of several entities, each then given targets (the attackers of a combat); keeps the entities chosen so far.
    public class MultipleSelectionWithTargetsNode : ISelectionNode
    {
        private readonly List<EntityID> selections = new List<EntityID>();

        /// The entities chosen so far, in the order chosen (a copy: unselecting doesn't change it).
        public IList<EntityID> PreviousSelections { get { return selections.ToArray(); } }

        public virtual void Select(EntityID entity)
        {
            if (!selections.Contains(entity))
            {
                selections.Add(entity);
            }
        }

        public virtual void Unselect(EntityID entity)
        {
            selections.Remove(entity);
        }
    }
}
