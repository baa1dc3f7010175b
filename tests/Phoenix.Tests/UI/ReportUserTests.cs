using System;
using HockeyApp;
using phoenix.chat;
using phoenix.data;
using phoenix.data.social;
using phoenix.data.social.subscribers;
using phoenix.UI;
using phoenix.projects.phoenix.data.social;
using phoenix.attributes;
using phoenix.UI.prompt;
using phoenix.UI.prompt.behaviours;
using phoenix.UI.reportUsername;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.chat.messages.outgoing;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.hockeyapp.feedback;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.ui.prompt.behaviours;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// Reporting a user: the report goes to the app's HockeyApp feedback, then the player is thanked.
    public class ReportUserTests : UiTest
    {
        readonly FeedbackService hockey = new FeedbackService();
        readonly AsyncWargSession warg = new AsyncWargSession();

        public ReportUserTests()
        {
            // Feedback is posted to the local service. Dispose puts the default server back.
            HockeyFeedback.ServerURL = hockey.Url;
            // Attribute definitions must exist before the account info below is parsed, since its
            // attributes are named by their keys.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            account.SetSource(new WargAccountSource(account, session));
            session.Initialize(warg);
            // One frame lets the session and account providers start before the account info
            // arrives.
            EngineLoop.Frame();
            // The screen name and screen-name ID become the reporter line of every report, joined
            // by "+", e.g. "Ada+4242".
            warg.Receive("{\"type\":\"AccountInfo\",\"account\":{\"accountID\":\"1001\",\"username\":\"ada@example.com\",\"attributes\":[" +
                "{\"name\":" + PhoenixAttributes.ScreenName.Key + ",\"value\":\"Ada\"},{\"name\":" + PhoenixAttributes.ScreenNameID.Key + ",\"value\":\"4242\"}]}}");
            EngineLoop.Frame();
            Assert.True(account.Initialized);
        }

        public override void Dispose()
        {
            hockey.Dispose();
            HockeyFeedback.ServerURL = "https://rink.hockeyapp.net/";
            base.Dispose();
        }

        [Fact]
        public void AReportIsPostedToHockeyAppThenThePlayerIsThanked()
        {
            var view = View("OkPrompt");
            view.AddComponent<DismissablePromptBehaviour>();
            var prompter = Prompter(new[] { PhoenixModalScope.LoggedInSession }, view);

            var report = new ReportUserCommand("Mallory", new AccountID("2002"), "thread-7", "Mallory: hello\nMallory: something rude");
            CommandUtil.Execute(report);
            // The report is posted before the thank-you prompt appears, so the feedback is already
            // received once prompting starts.
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));

            var feedback = Assert.Single(hockey.Received);
            // The thread token given to the command becomes the feedback token.
            Assert.Equal("thread-7", feedback.Token);
            Assert.Equal("User Report From Chat", feedback.Fields["subject"]);
            var body = feedback.Fields["text"];
            Assert.Contains("Username Reported: Mallory\nAccountID Reported: 2002", body);
            Assert.Contains("Reported by Ada+4242", body);
            Assert.EndsWith("Chat Log Begins Here:\nMallory: hello\nMallory: something rude", body);
            Assert.IsType<phoenix.UI.prompt.prompts.OkPrompt>(prompter.CurrentPrompt);
            // The command completes only when the thank-you prompt is dismissed.
            Assert.False(report.Completed);

            Shown(prompter).GetComponent<DismissablePromptBehaviour>().Event_Dismiss();
            Assert.True(EngineLoop.RunUntil(() => report.Completed));
        }

        [Fact]
        public void AChatReportIsSentOnlyOnceThePlayerConfirmsIt()
        {
            Create<PhoenixSocialProvider>();
            var confirm = View("BinaryPrompt");
            confirm.AddComponent<BinaryPromptBehaviour>();
            var ok = View("OkPrompt");
            ok.AddComponent<DismissablePromptBehaviour>();
            // The prompter holds both views: the confirmation and the thank-you.
            var prompter = Prompter(new[] { PhoenixModalScope.LoggedInSession }, confirm, ok);
            var mallory = new Friend("Mallory", new AccountID("2002"), Presence.Online);

            var declined = new ReportUserForChatCommand("Mallory: hello\n", mallory, "thread-7");
            CommandUtil.Execute(declined);
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            Assert.IsType<phoenix.UI.prompt.prompts.BinaryPrompt>(prompter.CurrentPrompt);
            Shown(prompter).GetComponent<BinaryPromptBehaviour>().Event_Resolve(false);
            // Declining completes the command without posting anything.
            Assert.True(EngineLoop.RunUntil(() => declined.Completed));
            Assert.Empty(hockey.Received);

            var report = new ReportUserForChatCommand("Mallory: something rude\n", mallory, "thread-7");
            CommandUtil.Execute(report);
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            Shown(prompter).GetComponent<BinaryPromptBehaviour>().Event_Resolve(true);
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is phoenix.UI.prompt.prompts.OkPrompt));

            var feedback = Assert.Single(hockey.Received);
            Assert.Equal("User Report From Chat", feedback.Fields["subject"]);
            Assert.Contains("Username Reported: Mallory\nAccountID Reported: 2002", feedback.Fields["text"]);
            // Only the confirmed report's chat log follows the marker. The declined report's log
            // never reaches the service.
            Assert.EndsWith("Chat Log Begins Here:\nMallory: something rude\n", feedback.Fields["text"]);
            Assert.False(report.Completed);
            Shown(prompter).GetComponent<DismissablePromptBehaviour>().Event_Dismiss();
            Assert.True(EngineLoop.RunUntil(() => report.Completed));
        }

        // ---- reporting the opponent from a match: the current match, as the session sets it up, and the report button

        CurrentMatch versusMatch(string participants)
        {
            // Creates the providers the match uses, then sends MatchFound with participants
            // spliced into gameOptions. A non-empty participants string must therefore start with
            // a comma. The game state then gives entity 7 to the opponent, account 2002, and
            // entity 8 to the local account 1001.
            Create<CommandExecutor>();
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            var match = Create<CurrentMatch>();
            EngineLoop.Frame();
            warg.Receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"" + participants + "}}");
            EngineLoop.Frame();
            // Two frames let the session act on MatchFound before the game is initialized.
            EngineLoop.Frame();
            match.GameInitialized(JsonFx.Json.JsonReader.Deserialize<SerializedGameState>(
                "{\"gameID\":\"g1\",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1}," +
                "{\"entityID\":7,\"parentID\":1,\"owningPlayerID\":\"2002\"},{\"entityID\":8,\"parentID\":1,\"owningPlayerID\":\"1001\"}]}"));
            return match;
        }

        ReportMatchOpponentUsernameOnSelect reportButton()
        {
            var go = new GameObject("ReportOpponent");
            // Inactive while its fields are set, as with the tip; the report button reads them on
            // activation.
            go.SetActive(false);
            var button = go.AddComponent<Button>();
            var report = go.AddComponent<ReportMatchOpponentUsernameOnSelect>();
            Set(report, "buttonAnimator", go.AddComponent<Animator>());
            Set(report, "selectable", button);
            Set(report, "feedbackToken", "thread-9");
            go.SetActive(true);
            EngineLoop.Frame();
            return report;
        }

        [Fact]
        public void TheOpponentIsReportedFromAMatchOnceConfirmedAndOnlyOnce()
        {
            // participantData is a JSON string that holds the array, so the array is escaped as a
            // string.
            versusMatch(",\"participantData\":" + Newtonsoft.Json.JsonConvert.ToString(
                "[{\"accountID\":\"1001\",\"username\":\"Ada\"},{\"accountID\":\"2002\",\"username\":\"Mallory\"}]"));
            var confirm = View("BinaryPrompt");
            confirm.AddComponent<BinaryPromptBehaviour>();
            var ok = View("OkPrompt");
            ok.AddComponent<DismissablePromptBehaviour>();
            var prompter = Prompter(new[] { PhoenixModalScope.LoggedInSession }, confirm, ok);
            var report = reportButton();
            Assert.True(report.GetComponent<Button>().interactable);

            report.Event_SendReport();
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            Assert.IsType<phoenix.UI.prompt.prompts.BinaryPrompt>(prompter.CurrentPrompt);
            Assert.Empty(hockey.Received);
            Shown(prompter).GetComponent<BinaryPromptBehaviour>().Event_Resolve(true);
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is phoenix.UI.prompt.prompts.OkPrompt));

            var feedback = Assert.Single(hockey.Received);
            Assert.Equal("thread-9", feedback.Token);
            // A match report has its own subject, unlike a chat report.
            Assert.Equal("Username Report", feedback.Fields["subject"]);
            Assert.StartsWith("Username Reported: Mallory\nAccountID Reported: 2002\n", feedback.Fields["text"]);
            Assert.Contains("Reported by Ada+4242", feedback.Fields["text"]);
            Assert.True(report.ReportedUserThisSession);
            Shown(prompter).GetComponent<DismissablePromptBehaviour>().Event_Dismiss();
            Frames(2);

            // Re-enabling makes the button reread ReportedUserThisSession. After one report it
            // stays off and the animator is set to Disabled.
            report.gameObject.SetActive(false);
            report.gameObject.SetActive(true);
            Assert.False(report.GetComponent<Button>().interactable);
            Assert.True(report.GetComponent<Animator>().GetBool("Disabled"));
        }

        [Fact]
        public void WithoutTheOpponentsNameFromTheServerTheOpponentsPlayerEntityNamesThem()
        {
            var match = versusMatch("");
            // Without participantData, names come from each player entity's BasicName. Entity 7
            // belongs to account 2002, the opponent.
            match.AnimationEntities.All[new EntityID(7)].Composition.Add(new BasicName("Mallory"));
            match.AnimationEntities.All[new EntityID(8)].Composition.Add(new BasicName("Ada"));
            var confirm = View("BinaryPrompt");
            confirm.AddComponent<BinaryPromptBehaviour>();
            var prompter = Prompter(new[] { PhoenixModalScope.LoggedInSession }, confirm);
            var report = reportButton();

            report.Event_SendReport();
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            Shown(prompter).GetComponent<BinaryPromptBehaviour>().Event_Resolve(false);
            Frames(3);
            Assert.Empty(hockey.Received);
            // Declining leaves the flag unset, so the button can report again.
            Assert.False(report.ReportedUserThisSession);

            report.Event_SendReport();
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            Shown(prompter).GetComponent<BinaryPromptBehaviour>().Event_Resolve(true);
            Assert.True(EngineLoop.RunUntil(() => hockey.Received.Count == 1));
            Assert.StartsWith("Username Reported: Mallory\nAccountID Reported: 2002\n", hockey.Received[0].Fields["text"]);
        }

        // ---- reporting from chat: the social panel (SocialObject) with a friend's toggle and the report button

        [Fact]
        public void AFriendCanBeReportedFromChatOnlyOnceTheFriendHasWritten()
        {
            Create<PhoenixSocialProvider>();
            var chat = Create<PhoenixChatProvider>();
            EngineLoop.Frame();
            warg.Receive("{\"type\":\"FriendPresences\",\"friends\":[{\"accountId\":\"2002\",\"username\":\"Mallory\",\"presence\":\"Online\"}," +
                "{\"accountId\":\"3003\",\"username\":\"Bo\",\"presence\":\"Online\"}]}");
            // The friend list must arrive before the toggle below can look up account 2002.
            Assert.True(EngineLoop.RunUntil(() => chat.Initialized, 1f));

            var panel = new GameObject("Social");
            panel.AddComponent<SocialObject>();
            var friend = new GameObject("Mallory");
            friend.transform.SetParent(panel.transform, false);
            // The toggle's data is the social provider's record for account 2002, so selecting it
            // selects that friend.
            friend.AddComponent<SubscriptionProvider>().Data = Finder.FindOrThrow<PhoenixSocialProvider>().GetFriendByAccountID(new AccountID("2002")).Composition;
            var toggle = friend.AddComponent<Toggle>();
            friend.AddComponent<SelectFriendOnToggle>();
            var buttonObject = new GameObject("Report");
            buttonObject.SetActive(false);
            buttonObject.transform.SetParent(panel.transform, false);
            var button = buttonObject.AddComponent<Button>();
            var report = buttonObject.AddComponent<ReportUserForChatOnSelect>();
            Set(report, "buttonAnimator", buttonObject.AddComponent<Animator>());
            Set(report, "button", button);
            Set(report, "feedbackToken", "thread-3");
            buttonObject.SetActive(true);
            Frames(3);

            toggle.isOn = true;
            friend.GetComponent<SelectFriendOnToggle>().SelectFriend();
            Frames(2);
            // The friend is selected but has sent nothing yet, so the button stays off.
            Assert.False(button.interactable);

            // The player's own message and another friend's message leave it off. Only a message
            // from the selected friend turns it on.
            chat.Send(new PrivateChat(new AccountID("2002"), "hi there", "Chat"));
            warg.Receive("{\"type\":\"PrivateChat\",\"accountID\":\"3003\",\"message\":\"hello from Bo\",\"purpose\":\"Chat\"}");
            Frames(3);
            Assert.False(button.interactable);
            Assert.True(buttonObject.GetComponent<Animator>().GetBool("Disabled"));

            warg.Receive("{\"type\":\"PrivateChat\",\"accountID\":\"2002\",\"message\":\"something rude\",\"purpose\":\"Chat\"}");
            Frames(3);
            Assert.True(button.interactable);
            Assert.False(buttonObject.GetComponent<Animator>().GetBool("Disabled"));

            var confirm = View("BinaryPrompt");
            confirm.AddComponent<BinaryPromptBehaviour>();
            var ok = View("OkPrompt");
            ok.AddComponent<DismissablePromptBehaviour>();
            var prompter = Prompter(new[] { PhoenixModalScope.LoggedInSession }, confirm, ok);
            report.Event_SendReport();
            // Sending turns the button off at once, before the confirmation shows.
            Assert.False(button.interactable);
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            Shown(prompter).GetComponent<BinaryPromptBehaviour>().Event_Resolve(true);
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is phoenix.UI.prompt.prompts.OkPrompt));

            var feedback = Assert.Single(hockey.Received);
            Assert.Equal("thread-3", feedback.Token);
            Assert.Contains("Username Reported: Mallory\nAccountID Reported: 2002", feedback.Fields["text"]);
            // The log holds both sides with the selected friend, in order, with the local player
            // under the account username. The other friend's message is left out.
            Assert.EndsWith("Chat Log Begins Here:\nada@example.com: hi there\nMallory: something rude\n", feedback.Fields["text"]);
        }
    }
}
