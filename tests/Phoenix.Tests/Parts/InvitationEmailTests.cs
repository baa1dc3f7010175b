using platformCore.inviteToGame;
using Xunit;

namespace Phoenix.Tests.Parts
{
    public class InvitationEmailTests : PlatformTestBase
    {
        [Fact]
        public void TheInvitationIsPostedFromTheSignedInAccount()
        {
            SignIn("alice", "wonderland");

            var email = new SendInvitationEmail(Platform.Url, "phoenix", "friend@example.com", "Come and play", "en_US");
            Run(email);

            Assert.True(email.Status().Succeeded);
            var sent = Assert.Single(Platform.Accounts.SentEmails);
            Assert.Equal("friend@example.com", (string)sent["to"]);
            Assert.Equal("Come and play", (string)sent["message"]);
            Assert.Equal("en_US", (string)sent["locale"]);
            Assert.Equal("alice", (string)sent["from"]["username"]);
        }

        [Fact]
        public void ARefusedInvitationFailsWithTheServersCodeAndText()
        {
            SignIn("alice", "wonderland");

            var email = new SendInvitationEmail(Platform.Url, "phoenix", "not an address", "Come and play", "en_US");
            Run(email);

            Assert.Equal(400, email.Status().Code);
            Assert.Equal("Not an e-mail address: not an address", email.Status().Exception.Message);
            Assert.Empty(Platform.Accounts.SentEmails);
        }
    }
}
