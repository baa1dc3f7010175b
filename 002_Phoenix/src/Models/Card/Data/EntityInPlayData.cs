using solnerex.core.data.composition;
using solnerex.core.match;

namespace phoenix.data.Cards
{
    /// Who controls an entity of the match: the player entity it sits under, following it as it moves between players' zones.
    public sealed class EntityInPlayData : DataComponent
    {
        /// The player entity above the entity, or null for the playmat and the players themselves.
        public EntityID ControllingPlayer
        {
            get
            {
                var entity = GetOne<EntityComponent>().Parent;
                while (entity != null && entity.Parent != null && entity.Parent.Parent != null)
                {
                    entity = entity.Parent;
                }
                return entity != null && entity.Parent != null ? entity.EntityID : null;
            }
        }
    }
}
