using phoenix.attributes;
using solnerex.core.match;

namespace phoenix.match.data
{
    public static class AvatarExtensions
    {
        /// Whether the player's avatar is a premium one (its IsPremium attribute).
        public static bool IsUsingPremiumAvatar(this EntityComponent player)
        {
            return player.GetAttribute(PhoenixAttributes.IsPremium).Value ?? false;
        }
    }
}
