using solnerex.core.data.composition;
using solnerex.core.match;
using phoenix.data;

namespace phoenix.data.Cards
{
    /// Who controls an entity of the match: the player entity it sits under, following it as it moves between players' zones.
    public sealed class EntityInPlayData : DataComponent
    {
        /// Whether the entity is in play: on a player's field or on the stack.
        public bool InPlay
        {
            get
            {
                // An entity with no parent is never in play.
                var parent = GetOne<EntityComponent>().Parent;
                return parent != null && (EntityUtil.IsField(parent) || EntityUtil.IsStack(parent));
            }
        }

        /// The player entity above the entity, or null for the playmat and the players themselves.
        public EntityID ControllingPlayer
        {
            get
            {
                var entity = GetOne<EntityComponent>().Parent;
                // Climbs until the node directly under the root. Example: card → zone → player →
                // root returns the player. A card directly under the root returns null.
                while (entity != null && entity.Parent != null && entity.Parent.Parent != null)
                {
                    entity = entity.Parent;
                }
                return entity != null && entity.Parent != null ? entity.EntityID : null;
            }
        }
    }
}
