using solnerex.core.match;

namespace phoenix.data
{
    /// What an entity is, from where it stands in the game's tree: the playmat holds the players, a player its zones,
    /// a zone its cards, and a card the cards attached to it.
    public static class EntityUtil
    {
        public static bool IsPlayer(EntityComponent entity)
        {
            return entity != null && entity.Parent != null && entity.Parent.Parent == null;
        }

        public static bool IsCard(this EntityComponent entity)
        {
            return entity != null && entity.Parent != null && entity.Parent.Parent != null && entity.Parent.Parent.Parent != null;
        }
    }
}
