using System.Collections.Generic;
using solnerex.core.account;
using solnerex.core.attributes;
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
                    entity = create(serialized.EntityID, serialized.ParentID);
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

        /// Makes the entities those of another model's tree (the playmat given and all under it), names included.
        public void Reinitialize(EntityComponent playmat)
        {
            var tree = new List<EntityComponent>();
            collect(playmat, tree);
            Reinitialize(tree.ConvertAll(entity => new SerializedEntity
            {
                EntityID = entity.EntityID,
                ParentID = entity.Parent != null ? entity.Parent.EntityID : null,
                OwningPlayerID = entity.OwningPlayerID,
                Attributes = new ReadOnlyAttributes(entity.Attributes)
            }));
            foreach (var entity in tree) all[entity.EntityID].EntityName = entity.EntityName;
        }

        static void collect(EntityComponent entity, List<EntityComponent> tree)
        {
            tree.Add(entity);
            foreach (var child in entity.Children) collect(child, tree);
        }

        /// A new entity of a player joins the game, last under its parent.
        public EntityComponent Add(EntityID entityID, AccountID owningPlayerID, EntityID parentID)
        {
            var entity = create(entityID, parentID);
            entity.OwningPlayerID = owningPlayerID;
            all.Add(entityID, entity);
            EntityComponent parent;
            if (parentID != null && all.TryGetValue(parentID, out parent)) parent.AddChild(entity);
            if (parentID == null) Playmat = entity;
            return entity;
        }

        /// An entity shown only for a while (a card revealed in a dialog): under its parent but kept out of All and of the
        /// parent's children.
        public EntityComponent CreateTemporary(SerializedEntity serialized, EntityComponent parent)
        {
            var entity = create(serialized.EntityID, serialized.ParentID);
            entity.OwningPlayerID = serialized.OwningPlayerID;
            if (serialized.Attributes != null) entity.Attributes.Update(serialized.Attributes);
            entity.PlaceUnder(parent);
            return entity;
        }

        /// The entity leaves the game, with every entity it holds.
        public void Remove(EntityID entityID)
        {
            EntityComponent entity;
            if (!all.TryGetValue(entityID, out entity)) return;
            foreach (var child in new List<EntityComponent>(entity.Children))
            {
                Remove(child.EntityID);
            }
            entity.Detach();
            all.Remove(entityID);
            if (entity == Playmat) Playmat = null;
        }

        /// The client learns what the entity is: its name and attributes.
        public void Introduce(EntityID entityID, string entityName, IEnumerable<IAttribute> attributes)
        {
            EntityComponent entity;
            if (!all.TryGetValue(entityID, out entity))
            {
                UnityEngine.Debug.LogErrorFormat("Unable to introduce {0} ({1}), the entity does not exist!", entityID, entityName);
                return;
            }
            entity.EntityName = entityName;
            entity.introduced = true;
            if (attributes != null) entity.Attributes.Update(attributes);
            introduced(entity);
        }

        /// The entity loses the attribute.
        public void RemoveAttribute(EntityID entityID, IAttributeDefinition definition)
        {
            EntityComponent entity;
            if (all.TryGetValue(entityID, out entity)) entity.Attributes.Remove(definition);
        }

        /// The entity's attributes take their original values again.
        public void ResetAttributes(EntityID entityID)
        {
            EntityComponent entity;
            if (all.TryGetValue(entityID, out entity)) entity.Attributes.Reset();
        }

        EntityComponent create(EntityID entityID, EntityID parentID)
        {
            var entity = new DataComposition().Add(new EntityComponent(entityID));
            composed(entity, parentID);
            return entity;
        }

        /// Lets a game add its own parts to a new entity's composition (parentless: the playmat).
        protected virtual void composed(EntityComponent entity, EntityID parentID)
        {
        }

        /// Lets a game add its own parts to an entity once the server has said what it is (its name).
        protected virtual void introduced(EntityComponent entity)
        {
        }

        public void Clear()
        {
            all.Clear();
            Playmat = null;
        }
    }
}
