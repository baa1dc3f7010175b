using solnerex.core.match;

namespace phoenix.data
{
    /// What kind of entity of the game an entity is, from its place among the entities.
    public static class EntityUtil
    {
        /// A player's entity is one of a player that the playmat holds directly (the player's zones hang under it).
        public static bool IsPlayer(this EntityComponent entity)
        {
            return entity != null && entity.OwningPlayerID != null && entity.Parent != null && entity.Parent.Parent == null;
        }

        /// A card is held by a zone (or attached to a card held by one): below the playmat, a player and a zone.
        public static bool IsCard(this EntityComponent entity)
        {
            return entity != null && entity.Parent != null && entity.Parent.Parent != null && entity.Parent.Parent.Parent != null;
        }

        public static bool IsHand(this EntityComponent entity)
        {
            return IsZone(entity, "Hand");
        }

        public static bool IsField(this EntityComponent entity)
        {
            return IsZone(entity, "Field");
        }

        public static bool IsDeck(this EntityComponent entity)
        {
            return IsZone(entity, "Deck");
        }

        /// The stack is a shared zone: a child of the playmat that no player owns, introduced as "Stack".
        public static bool IsStack(this EntityComponent entity)
        {
            return entity != null && entity.EntityName == "Stack" && entity.OwningPlayerID == null && entity.Parent != null && entity.Parent.Parent == null;
        }

        /// A zone is a child of a player's entity, introduced by the server under the zone's name.
        private static bool IsZone(EntityComponent entity, string zone)
        {
            return entity != null && entity.EntityName == zone && IsPlayer(entity.Parent);
        }
    }
}
