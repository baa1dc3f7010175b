using System.Linq;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.chat;
using phoenix.data;
using phoenix.data.social;
using phoenix.data.social.ui;
using phoenix.projects.phoenix.data.social;
using Phoenix.Tests.UI;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.data;
using solnerex.core.matchmaking;
using solnerex.core.session;
using solnerex.core.platform.providers;
using solnerex.core.data.composition;
using phoenix.preferences;
using phoenix.social.referral;
using phoenix.social.components;
using phoenix.social.data;
using phoenix.social.messages;
using solnerex.core.switchboard;
using phoenix.matchmaking;
using phoenix.projects.phoenix.UI.globalNav;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// The friends' chat and friend challenges, as the session feeds them.
    public class ChatAndChallengeTests : UiTest
    {
        readonly SessionProvider session;
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly PhoenixSocialProvider social;
        readonly PhoenixChatProvider chat;

        public ChatAndChallengeTests()
        {
            // Attribute definitions must be initialized before the account providers parse
            // AccountInfo attributes.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            account.SetSource(new WargAccountSource(account, session));
            social = Create<PhoenixSocialProvider>();
            chat = Create<PhoenixChatProvider>();
        }

        /// <summary>
        /// Drains the session's outgoing queue, so each call returns only the messages sent since
        /// the previous call.
        /// </summary>
        JObject[] sent()
        {
            var messages = new System.Collections.Generic.List<JObject>();
            string json;
            while (wargSession.TryTakeOutgoing(out json)) messages.Add(JObject.Parse(json));
            return messages.ToArray();
        }

        static void frames(int count = 3)
        {
            for (int i = 0; i < count; i++) EngineLoop.Frame();
        }

        /// Alice logs in; bob is her friend and online.
        Friend logInWithBob(string attributes = "")
        {
            session.Initialize(wargSession);
            EngineLoop.Frame();
            // The attributes are spliced into the JSON array as they are. Callers pass
            // comma-separated JSON objects, or nothing.
            wargSession.Receive("{\"type\":\"AccountInfo\",\"account\":{\"accountID\":\"1001\",\"username\":\"alice\",\"attributes\":[" + attributes + "]}}");
            frames(2);
            wargSession.Receive("{\"type\":\"FriendPresences\",\"friends\":[{\"accountId\":\"1002\",\"username\":\"bob\",\"presence\":\"Online\"}]}");
            Assert.True(EngineLoop.RunUntil(() => chat.Initialized, 5f));
            // The login traffic is discarded, so a test's sent() sees only the messages its own
            // actions cause.
            sent();
            return social.GetFriendByAccountID(new AccountID("1002"));
        }

        [Fact]
        public void ALineFromAFriendIsAnnouncedUntilHisChatIsOpenedThenReadAndTheWindowCloses()
        {
            var bob = logInWithBob();
            var panel = Create<SubscriptionProvider>("social");
            panel.Data = chat.ChatData.Composition;

            var alertObject = new GameObject("alert");
            // The alert is kept inactive until its Alert field is set, so the renderer starts with
            // its preview in place.
            alertObject.SetActive(false);
            alertObject.transform.SetParent(panel.transform);
            var animator = alertObject.AddComponent<Animator>();
            var alert = alertObject.AddComponent<ChatAlertRenderer>();
            alert.Alert = Child<SubscriptionProvider>(alertObject, "preview");
            alertObject.SetActive(true);

            var window = new GameObject("window");
            window.SetActive(false);
            Set(panel.gameObject.AddComponent<ChatRenderer>(), "windowRoot", window);
            var player = Child<SubscriptionProvider>(panel.gameObject, "player");
            panel.gameObject.AddComponent<ChatPlayerRenderer>().Player = player;

            var row = Create<SubscriptionProvider>("bob");
            row.Data = bob.Composition;
            var status = row.gameObject.AddComponent<FriendStatusRenderer>();
            status.Icons = new StatusGameObject[0];
            status.UnreadChatsIcon = new GameObject("unread");
            frames();

            wargSession.Receive("{\"type\":\"PrivateChat\",\"accountID\":\"1002\",\"message\":\"<b>hi</b> alice\",\"purpose\":\"chat\"}");
            frames();
            Assert.True(animator.GetBool("Show"));
            // The markup in the received line is stripped before it is shown: "<b>hi</b> alice"
            // becomes "hi alice".
            Assert.Equal("hi alice", alert.Alert.Data.GetOne<PhoenixChatMessage>().Message);
            Assert.True(status.UnreadChatsIcon.activeSelf);
            Assert.False(window.activeSelf);

            // The friend's row selected: his chat opens and his lines are read.
            chat.ChatData.GetOne<SelectedData>().Selected = bob.Composition;
            frames();
            Assert.True(window.activeSelf);
            Assert.Same(bob.Composition, player.Data);
            Assert.False(status.UnreadChatsIcon.activeSelf);
            Assert.Equal(new[] { "hi alice" }, chat.ChatData.ActiveChatMessages.Select(m => m.Message));

            Create<ToggleChat>().ToggleOff();
            frames();
            Assert.False(window.activeSelf);
            // Closing the chat clears the notification, because bob's only line has now been read.
            Assert.False(chat.ChatData.HasChatNotification);
        }

        [Fact]
        public void AFriendsChallengeIsShownAndTurnedDownAStrangersIsRefusedAtOnce()
        {
            var bob = logInWithBob();
            var dialogObject = new GameObject("challenge");
            dialogObject.SetActive(false);
            var dialog = dialogObject.AddComponent<ChallengeDialogRenderer>();
            Set(Create<ChallengeResponder>(), "challengeDialog", dialog);
            frames();

            wargSession.Receive("{\"type\":\"SpecificClientMatchRequested\",\"accountID\":\"1002\",\"path\":\"challenge/7\"}");
            frames();
            Assert.True(dialogObject.activeSelf);
            Assert.Same(bob.Composition, dialogObject.GetComponent<SubscriptionProvider>().Data);

            dialog.Confirm(false);
            // Declining sends exactly one message, and that message names the challenge path and
            // the challenger.
            var answer = sent().Single();
            Assert.Equal("RejectSpecificClientMatch", (string)answer["type"]);
            Assert.Equal("challenge/7", (string)answer["path"]);
            Assert.Equal("1002", (string)answer["opponentID"]);
            Assert.Null(social.CurrentChallenge.Reference);
            Assert.False(dialogObject.activeSelf);

            // Account 1009 is not a friend. Its challenge is rejected without the dialog opening.
            wargSession.Receive("{\"type\":\"SpecificClientMatchRequested\",\"accountID\":\"1009\",\"path\":\"challenge/8\"}");
            frames();
            // Other messages may go out too, so only the rejection is picked from them.
            Assert.Equal("challenge/8", (string)sent().Single(m => (string)m["type"] == "RejectSpecificClientMatch")["path"]);
            Assert.False(dialogObject.activeSelf);
        }

        [Fact]
        public void ANavButtonIsUsableOnlyWhileItsFeatureIsOpenAndNoMatchIsRequested()
        {
            logInWithBob();
            var switchboard = Create<FeatureSwitchboard>();
            var matchmaking = Create<MatchmakingProvider>();
            matchmaking.SetSource(new PhoenixMatchmaking(session));
            var button = Create<PhoenixDisableFeatureButton>("play");
            Set(button, "feature", "Play");
            switchboard.Request();
            // The button reflects the feature status the server sends: disabled while Play is off,
            // enabled once it is on.
            wargSession.Receive("{\"type\":\"FeatureStatuses\",\"features\":{\"Play\":false}}");
            frames();
            Assert.False(button.GetComponent<Button>().interactable);

            wargSession.Receive("{\"type\":\"FeatureStatuses\",\"features\":{\"Play\":true}}");
            frames();
            Assert.True(button.GetComponent<Button>().interactable);

            matchmaking.RequestMatch(new MatchmakingCommands.RequestMatchWithSpecificClient(new AccountID("1002"), null, null));
            frames();
            // While a match request is pending, the button is disabled even though the feature is
            // open.
            Assert.False(button.GetComponent<Button>().interactable);
            Assert.Contains(sent(), m => (string)m["type"] == "RequestMatchWithSpecificClient" && (string)m["opponentID"] == "1002");

            // bob turns the challenge down: the request ends and the button comes back.
            wargSession.Receive("{\"type\":\"MatchRequestRejected\"}");
            frames();
            Assert.True(button.GetComponent<Button>().interactable);
        }

        [Fact]
        public void TheReferralTiersShowWhichRewardsThePlayersReferredFriendsUnlocked()
        {
            // The player has referred two friends.
            logInWithBob("{\"name\":" + PhoenixAttributes.ReferredCount.Key + ",\"value\":2}");
            var prefab = new GameObject("tier").AddComponent<SubscriptionProvider>();
            var status = prefab.gameObject.AddComponent<FriendReferralRewardStatus>();
            Set(status, "objLocked", Child<Transform>(prefab.gameObject, "locked").gameObject);
            Set(status, "objUnlocked", Child<Transform>(prefab.gameObject, "unlocked").gameObject);
            Set(status, "animator", prefab.gameObject.AddComponent<Animator>());
            var panel = Create<SubscriptionProvider>("referral");
            var list = panel.gameObject.AddComponent<InstantiateFriendReferralRewardList>();
            Set(list, "rewardPrefab", prefab);
            Set(list, "parentTransform", panel.transform);
            // The tiers are given out of order (5, 1, 2) to show that the list sorts them by
            // required friends.
            var rewards = new[] { 5, 1, 2 }.Select(required => new FriendReferralReward
            {
                RequiredFriends = required, Description = "tier" + required, RewardDefs = new solnerex.core.products.RewardDefinition[0]
            }).ToList();
            panel.Data = new DataComposition { new FriendReferralRewardConfigurationData(rewards) };
            frames();

            // The prefab carries a FriendReferralRewardStatus of its own, so it is excluded to
            // count only the spawned tiers.
            var tiers = panel.GetComponentsInChildren<FriendReferralRewardStatus>().Where(t => t != status).ToArray();
            Assert.Equal(new[] { 1, 2, 5 }, tiers.Select(t => t.GetComponent<SubscriptionProvider>().Data.GetOne<FriendReferralRewardData>().RequiredFriends));
            // With 2 referred friends, the tiers needing 1 and 2 are unlocked and the one needing
            // 5 stays locked.
            Assert.Equal(new[] { true, true, false }, tiers.Select(t => ((GameObject)Get(t, "objUnlocked")).activeSelf));
            Assert.True(((GameObject)Get(tiers[2], "objLocked")).activeSelf);
            Assert.True(((Animator)Get(tiers[0], "animator")).GetBool("ReceivedIntro"));
            // The number of unlocked tiers is stored in the preferences.
            Assert.Equal(2, (int)Prefs.Instance.UnlockedReferralRewards);
        }

        [Fact]
        public void TheAddFriendButtonWantsANameThatIsNotThePlayersOwn()
        {
            logInWithBob("{\"name\":" + PhoenixAttributes.ScreenName.Key + ",\"value\":\"Alice\"},{\"name\":"
                + PhoenixAttributes.ScreenNameID.Key + ",\"value\":\"1234\"}");
            // The token's username is static state. It is swapped for the check below and restored
            // in finally, so a failed assertion cannot leak it into other tests.
            var username = PlatformProvider.Token.Username;
            PlatformProvider.Token.Username = "alice@example.com";
            try
            {
                var input = Create<InputField>("friendName");
                var button = Create<Button>("send");
                button.gameObject.AddComponent<SetSendFriendSelectableFromInput>().inputField = input;
                frames();
                Assert.False(button.interactable);
                // The button follows the input without a frame passing.
                input.text = "bob+5678";
                Assert.True(button.interactable);
                // Refused because it matches the player's own screen name and ID joined by "+".
                input.text = "Alice+1234";
                Assert.False(button.interactable);
                // The player's own account username is refused too.
                input.text = "alice@example.com";
                Assert.False(button.interactable);
            }
            finally
            {
                PlatformProvider.Token.Username = username;
            }
        }
    }
}
