/*
 * Builds an EulaDialog by hand, with its text area and content Text wired into private fields,
 * then logs in before each test. Each test drives the dialog directly or through the ShowEula
 * command. Accepting is checked by a SetAccountEulaVersion message that carries the logged-in
 * account's id. Declining is checked by the engine's quit request and by that message never being
 * sent.
 */
using phoenix;
using phoenix.analytics;
using phoenix.login.eula;
using solnerex.core.account.eula.incoming;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.commands;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// The EULA shown at login: accepting it tells the server, declining it quits the game.
    public class EulaTests : SessionTest
    {
        readonly EulaDialog dialog;
        readonly Text text;

        public EulaTests()
        {
            Create<FBManager>();
            Create<AnalyticsManager>();
            dialog = Create<EulaDialog>();
            var area = Child<EulaTextArea>(dialog.gameObject, "TextArea");
            text = Child<Text>(area.gameObject, "Content");
            Set(area, "content", text);
            Set(dialog, "textArea", area);
            // The text area starts hidden, so the first test can see ShowEulaContent make it
            // visible.
            area.gameObject.SetActive(false);
            // Logging in gives the session the account whose id the accept message must carry.
            LogIn("Ada");
        }

        [Fact]
        public void AcceptingTheEulaTellsTheServerForThePlayersAccount()
        {
            dialog.ShowEulaContent(new EulaExpired { EulaContent = "End user licence agreement: play fair." });
            Assert.True(text.gameObject.activeInHierarchy);
            Assert.Equal("End user licence agreement: play fair.", text.text);
            Assert.False(dialog.ChoiceMade);

            dialog.Accept();

            Assert.True(dialog.ChoiceMade);
            // AwaitSent waits for the named outgoing message, and "1001" is the id the test login
            // is expected to give the account.
            Assert.Equal("1001", (string)AwaitSent("SetAccountEulaVersion")["accountId"]);
            Assert.False(EngineLoop.QuitRequested);
        }

        [Fact]
        public void DecliningTheEulaQuitsTheGame()
        {
            dialog.ShowEulaContent(new EulaExpired { EulaContent = "End user licence agreement: play fair." });

            dialog.Decline();

            Assert.True(dialog.ChoiceMade);
            Assert.True(EngineLoop.QuitRequested);
            // Declining must not also record an acceptance with the server.
            Assert.DoesNotContain(Sent(), m => (string)m["type"] == "SetAccountEulaVersion");
        }
    
        [Fact]
        public void ShowEulaAtLoginWaitsForTheChoiceThenClosesTheDialog()
        {
            var show = new ShowEula(new EulaExpired { EulaContent = "Play fair." });
            CommandUtil.Execute(show);
            // One frame lets the command put the text on the dialog, but the command must stay
            // incomplete until the player chooses.
            EngineLoop.Frame();

            Assert.Equal("Play fair.", text.text);
            Assert.False(show.Completed);

            dialog.Accept();
            // Frames must run after Accept so the command can notice the choice, complete and hide
            // the dialog.
            EngineLoop.RunUntil(() => show.Completed);

            Assert.False(dialog.gameObject.activeSelf);
            Assert.Equal("1001", (string)AwaitSent("SetAccountEulaVersion")["accountId"]);
        }
    }
}
