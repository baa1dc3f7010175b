using System.Collections.Generic;
using solnerex.core.data.composition;

namespace solnerex.core.match
{
    /// The entities of a game by id, each in its own composition, linked to their parents.
    public class Entities
    {
        readonly Dictionary<EntityID, EntityComponent> all = new Dictionary<EntityID, EntityComponent>();

        public IDictionary<EntityID, EntityComponent> All { get { return all; } }

        public int Count { get { return all.Count; } }

        public EntityComponent this[EntityID entityID] { get { return all[entityID]; } }

        /// The entity with no parent, which holds the others.
        public EntityComponent Playmat { get; private set; }

        /// Makes the entities those of the state given; an entity that stays keeps its composition.
        public void Reinitialize(IEnumerable<SerializedEntity> entities)
        {
            var kept = new Dictionary<EntityID, EntityComponent>();
            var parents = new Dictionary<EntityID, EntityID>();
            foreach (var serialized in entities)
            {
                EntityComponent entity;
                if (!all.TryGetValue(serialized.EntityID, out entity))
                {
                    entity = new DataComposition().Add(new EntityComponent(serialized.EntityID));
                }
                entity.OwningPlayerID = serialized.OwningPlayerID;
                if (serialized.Attributes != null) entity.Attributes.Update(serialized.Attributes);
                kept[serialized.EntityID] = entity;
                parents[serialized.EntityID] = serialized.ParentID;
            }
            all.Clear();
            Playmat = null;
            foreach (var pair in kept)
            {
                all.Add(pair.Key, pair.Value);
            }
            foreach (var entity in all.Values)
            {
                entity.Detach();
            }
            foreach (var entity in all.Values)
            {
                EntityComponent parent = null;
                var parentID = parents[entity.EntityID];
                if (parentID != null && all.TryGetValue(parentID, out parent)) parent.AddChild(entity);
                if (parentID == null) Playmat = entity;
            }
        }

        public void Clear()
        {
            all.Clear();
            Playmat = null;
        }
    }
}
