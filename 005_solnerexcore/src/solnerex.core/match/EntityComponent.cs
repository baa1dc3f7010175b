using solnerex.core.data.composition;

namespace solnerex.core.match
{
    /// The part of an entity's composition that names it in the game and places it under its parent.
    public class EntityComponent : DataComponent
    {
        public EntityComponent(EntityID entityID)
        {
            EntityID = entityID;
        }

        public EntityID EntityID { get; private set; }

        public EntityComponent Parent { get; internal set; }

        public override string ToString() { return "Entity " + EntityID; }
    }
}
