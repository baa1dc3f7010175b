/*
 * Tests two ways messages reach the player. The message of the day goes through a scoped modal
 * display command to the MOTDPrompter. The prompter activates the display object wired to it
 * through its provider field, fills in the title and link, and keeps prompting until dismissed,
 * which completes the command. Server system messages arrive as JSON on the session, and
 * HandleSystemMessage turns both message shapes into an OK prompt on the logged-in-session
 * prompter.
 */
using phoenix.login;
using phoenix.UI;
using phoenix.UI.MOTD;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.ui.prompt.commands;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// The message of the day in its own prompter, and the server's system messages in an OK prompt.
    public class MessageOfTheDayTests : UiTest
    {
        [Fact]
        public void TheMessageOfTheDayShowsItsTitleAndLinkUntilDismissed()
        {
            var display = new GameObject("MotdDisplay");
            var provider = display.AddComponent<SubscriptionProvider>();
            var title = Child<NameLookupText>(display, "Title");
            var link = display.AddComponent<GoToLink>();
            // The display starts inactive so that its activation shows the prompter has taken the
            // message; if it started active, the first wait would pass at once.
            display.SetActive(false);
            var prompter = Create<MOTDPrompter>();
            Set(prompter, "motdDisplayProvider", provider);
            // The title carries a line-break tag, and the assertion below expects it to appear as
            // a newline in the shown text.
            var motd = new MessageOfTheDay { Title = "Season<br>Two", Msg = "New cards are out.", Link = "http://127.0.0.1/news", imagePath = "motd.png" };

            var show = new DisplayScopedModalPrompt<PhoenixModalScope, phoenix.UI.prompt.MOTDPrompt>(PhoenixModalScope.LoggedInSession, new phoenix.UI.prompt.MOTDPrompt(motd));
            show.Execute();
            Assert.True(EngineLoop.RunUntil(() => display.activeSelf));
            // Two more frames pass after activation before the title text and link model are read.
            Frames(2);
            Assert.Equal("Season\nTwo", title.GetComponent<Text>().text);
            Assert.Equal("http://127.0.0.1/news", link.Model.Link);
            Assert.True(prompter.IsPrompting);

            // Dismissing through the prompter is what completes the command and deactivates the
            // display.
            prompter.Event_DismissMotd();
            Assert.True(EngineLoop.RunUntil(() => show.Completed));
            Assert.False(display.activeSelf);
            Assert.False(prompter.IsPrompting);
        }

        [Fact]
        public void SystemMessagesOfBothFormsAreShownInAnOkPrompt()
        {
            var session = new AsyncWargSession();
            Create<SessionProvider>().Initialize(session);
            var view = View("OkPrompt");
            var prompter = Prompter(new[] { PhoenixModalScope.LoggedInSession }, view);
            Create<phoenix.UI.globalNav.HandleSystemMessage>();
            // A frame runs after the handler is created and before any message is received.
            Frames(1);

            // This form carries its text under "message", wrapped in markers, and the assertion
            // expects a readable sentence on screen rather than the raw value.
            session.Receive("{\"type\":\"SystemMessage\",\"message\":\"$$$session.disconnect.dberror$$$\"}");
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            var shown = (OkPrompt)prompter.CurrentPrompt;
            Assert.Equal("The server could not reach its data. Please try again later.", shown.ShownMessage.DisplayText);
            // The first prompt must be dismissed and the prompter idle before the second message,
            // so the next assertion reads a new prompt.
            shown.Dismiss();
            Assert.True(EngineLoop.RunUntil(() => !prompter.IsPrompting));

            // The second form carries its text under "text", and that text is shown unchanged.
            session.Receive("{\"type\":\"SystemMessageULB\",\"text\":\"The server restarts in 5 minutes.\"}");
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            Assert.Equal("The server restarts in 5 minutes.", ((OkPrompt)prompter.CurrentPrompt).ShownMessage.DisplayText);
        }
    }
}
