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

        public static bool IsDiscard(this EntityComponent entity)
        {
            return IsZone(entity, "Discard");
        }

        /// The entity's name as the effects' contexts name a zone ("Hand", "Deck"...), else its id.
        public static string ToEntityNameString(this EntityComponent entity, PhoenixEntities entities)
        {
            return entity == null ? string.Empty : entity.EntityName ?? entity.EntityID.ToString();
        }

        public static bool IsManaPile(this EntityComponent entity)
        {
            return IsZone(entity, "ManaPile");
        }

        /// The playmat is the root of the game's entities, marked with PlaymatData when it is built.
        public static bool IsPlaymat(this EntityComponent entity)
        {
            return entity != null && entity.Parent == null && entity.Has<phoenix.match.data.PlaymatData>();
        }

        /// Whether the player entity named controls the entity: it is that player, sits under it, or (off the players'
        /// zones, as on the stack) belongs to that player's account.
        public static bool ControlledBy(this EntityComponent entity, EntityID player)
        {
            var controller = controllingPlayer(entity);
            return controller != null && player != null && controller.EntityID == player;
        }

        public static bool ControlledBy(this EntityComponent entity, EntityComponent player)
        {
            return player != null && ControlledBy(entity, player.EntityID);
        }

        public static bool ControlledByPlayer1(this EntityComponent entity, AnimationMatchData match)
        {
            return ControlledBy(entity, match.Player1Entity);
        }

        public static bool ControlledByPlayer2(this EntityComponent entity, AnimationMatchData match)
        {
            return ControlledBy(entity, match.Player2Entity);
        }

        private static EntityComponent controllingPlayer(EntityComponent entity)
        {
            var current = entity;
            while (current != null && !IsPlayer(current)) current = current.Parent;
            if (current != null || entity == null || entity.OwningPlayerID == null) return current;
            var root = entity;
            while (root.Parent != null) root = root.Parent;
            foreach (var child in root.Children)
            {
                if (IsPlayer(child) && child.OwningPlayerID == entity.OwningPlayerID) return child;
            }
            return null;
        }

        /// A zone is a child of a player's entity, introduced by the server under the zone's name.
        private static bool IsZone(EntityComponent entity, string zone)
        {
            return entity != null && entity.EntityName == zone && IsPlayer(entity.Parent);
        }
    }
}
