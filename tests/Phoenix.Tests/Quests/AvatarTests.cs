using phoenix;
using phoenix.attributes;
using solnerex.core.account;
using solnerex.core.archetypes;
using Xunit;

namespace Phoenix.Tests.Quests
{
    /// Setting the account's avatar (SetPlayerAccountAvatar) against the server: a card the player owns becomes the
    /// account's avatar; one the player lacks is refused with the server's reason, and the avatar stays.
    public class AvatarTests : ServerTest
    {
        const string Owned = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01";
        const string NotOwned = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03";

        [Fact]
        public void AnOwnedAvatarBecomesTheAccountsAndAnUnownedOneIsRefused()
        {
            Login();
            var set = new SetPlayerAccountAvatar(new ArchetypeID(Owned));
            Run(set);
            Assert.True(set.Succeeded);
            var avatar = AccountProvider.Find().Account.GetAttribute<ArchetypeID>(PhoenixAttributes.AvatarID);
            Assert.Equal(Owned, avatar.Value.ToString());

            var refused = new SetPlayerAccountAvatar(new ArchetypeID(NotOwned));
            Run(refused);
            Assert.False(refused.Succeeded);
            Assert.Contains(NotOwned, refused.FailureMessage);
            Assert.Equal(Owned, avatar.Value.ToString());
        }
    }
}
