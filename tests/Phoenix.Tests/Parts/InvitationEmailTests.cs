/*
 * Sends invitation e-mails through the platform test server. A referral posts the message with the
 * signed-in account as sender and logs an analytics scene change. A refused address fails with the
 * server's status code and message, and no e-mail is sent.
 */
using phoenix.preferences;
using phoenix.social.commands;
using platformCore.inviteToGame;
using Xunit;

namespace Phoenix.Tests.Parts
{
    public class InvitationEmailTests : PlatformTestBase
    {
        [Fact]
        public void AReferralIsPostedFromTheSignedInAccountAndLoggedAsTheBootScenesSceneChange()
        {
            Player.BootScene.Build("videos/splash");
            // The auth and analytics URLs point at the same test server, which records both the
            // e-mail and the analytics events.
            Prefs.Instance.PlatformAuthURL.Get().Change(Platform.Url);
            Prefs.Instance.AnalyticsURL.Get().Change(Platform.Url + "/collector/v1/");
            SignIn("alice", "wonderland");

            Run(new FriendReferralCommand("friend@example.com", "Come and play"));

            var sent = Assert.Single(Platform.Accounts.SentEmails);
            Assert.Equal("friend@example.com", (string)sent["to"]);
            Assert.Equal("Come and play", (string)sent["message"]);
            Assert.Equal("alice", (string)sent["from"]["username"]);
            Assert.True(UnityEngine.EngineLoop.RunUntil(() => Platform.Analytics.Exists(a => a.EndPoint == "sceneChange")), "no scene change logged");
            // The referral's analytics entry names friendReferralSent as the scene it moves to.
            Assert.Equal("friendReferralSent", (string)Platform.Analytics.Find(a => a.EndPoint == "sceneChange").Data["to_scene"]);
            // Restores the preferences changed above for later tests.
            Prefs.Reset();
        }

        [Fact]
        public void ARefusedInvitationFailsWithTheServersCodeAndText()
        {
            SignIn("alice", "wonderland");

            var email = new SendInvitationEmail(Platform.Url, "phoenix", "not an address", "Come and play", "en_US");
            Run(email);

            // The command's status carries the server's HTTP code, and its exception carries the
            // server's message text.
            Assert.Equal(400, email.Status().Code);
            Assert.Equal("Not an e-mail address: not an address", email.Status().Exception.Message);
            Assert.Empty(Platform.Accounts.SentEmails);
        }
    }
}
