using solnerex.core.match;

namespace phoenix.data
{
    /// What kind of entity of the game an entity is, from its place among the entities.
    public static class EntityUtil
    {
        /// A player's entity is one of a player that the playmat holds directly (the player's zones hang under it).
        public static bool IsPlayer(EntityComponent entity)
        {
            return entity != null && entity.OwningPlayerID != null && entity.Parent != null && entity.Parent.Parent == null;
        }

        public static bool IsCard(EntityComponent entity)
        {
            return CardUtil.IsCard(entity);
        }
    }
}
