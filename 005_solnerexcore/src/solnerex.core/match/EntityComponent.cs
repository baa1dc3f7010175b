using System.Collections;
using System.Collections.Generic;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.data.composition;

namespace solnerex.core.match
{
    /// The part of an entity's composition that names it in the game and places it, in order, among its parent's children.
    public class EntityComponent : DataComponent, IEnumerable<IAttribute>, IVersionedModel, IHasAttributes
    {
        private readonly VersionedList<EntityComponent> children = new VersionedList<EntityComponent>();
        private readonly ReadOnlyVersionedList<EntityComponent> readOnlyChildren;

        public EntityComponent(EntityID entityID)
        {
            EntityID = entityID;
            readOnlyChildren = children.AsReadOnly;
        }

        public EntityID EntityID { get; private set; }

        public EntityComponent Parent { get; private set; }

        /// The name the server introduced the entity by, or null before it is introduced.
        public string EntityName { get; internal set; }

        /// The player the entity belongs to, or null for shared ones (the playmat, the stack...).
        public AccountID OwningPlayerID { get; internal set; }

        /// The entity's attributes, as the server last sent them.
        public MutableAttributes Attributes { get; } = new MutableAttributes();

        public void ModifyAttribute(IAttribute attribute)
        {
            Attributes.Update(new[] { attribute });
        }

        public ReadOnlyAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return Attributes.GetAttribute(definition);
        }

        /// The attribute of that name the entity holds, or null.
        public IAttribute GetAttribute(int name)
        {
            foreach (var attribute in Attributes) if (attribute.Name == name) return attribute;
            return null;
        }

        IAttribute<T> IHasAttributes.GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return GetAttribute(definition);
        }

        public IEnumerator<IAttribute> GetEnumerator()
        {
            return Attributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal bool introduced;

        /// Whether the client has been shown what the entity is: the server introduced it, or its composition holds its archetype.
        public bool Introduced
        {
            get { return introduced || Composition != null && Composition.TryGetOne<solnerex.core.archetypes.ArchetypeComponent>() != null; }
        }

        public ReadOnlyVersionedList<EntityComponent> Children { get { return readOnlyChildren; } }

        /// Rises when the entity's attributes or children change or when it is introduced.
        public ulong Version
        {
            get
            {
                ulong version = children.Version + (Introduced ? 1UL : 0UL);
                foreach (var attribute in Attributes) version += attribute.Version + 1;
                return version;
            }
        }

        /// Puts the children in the order the comparison gives.
        public void SortChildren(System.Comparison<EntityComponent> comparison)
        {
            children.Sort(Comparer<EntityComponent>.Create(comparison));
        }

        /// Moves the child under this entity, last among its children, taking it from its old parent.
        public void AddChild(EntityComponent child)
        {
            if (child.Parent != null)
            {
                child.Parent.children.Remove(child);
            }
            child.Parent = this;
            children.Add(child);
        }

        /// Places a temporary entity (one shown only in a dialog) under the parent without joining the parent's children.
        public void PlaceUnder(EntityComponent parent)
        {
            Parent = parent;
        }

        public void RemoveChild(EntityComponent child)
        {
            if (children.Remove(child))
            {
                child.Parent = null;
            }
        }

        /// Takes the entity from its parent and its children from it.
        internal void Detach()
        {
            if (Parent != null)
            {
                Parent.RemoveChild(this);
            }
            foreach (var child in children)
            {
                child.Parent = null;
            }
            children.Clear();
        }

        public override string ToString() { return "Entity " + EntityID; }
    }
}
