/*
 * Tests PhoenixSocialProvider against a hand-fed AsyncWargSession. The constructor wires a
 * SessionProvider, an AccountProvider that reads its account from that session, and then the
 * social provider. logIn starts the session and feeds an AccountInfo message, after which the
 * provider must ask for friend presences. presences and friend build the FriendPresences replies,
 * and sent drains what the client wrote. The first test follows a presence change into the friend
 * list, a friend row and a FriendsData version; the second checks the SetPresence message and the
 * reset on disconnect.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.social;
using phoenix.projects.phoenix.data.social;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// The social provider fills the friends and their presence from the session once the player's account is in.
    public class SocialProviderTests : TestEngine
    {
        readonly SessionProvider session;
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly PhoenixSocialProvider social;

        public SocialProviderTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            account.SetSource(new WargAccountSource(account, session));
            social = Create<PhoenixSocialProvider>();
        }

        /// <summary>
        /// Drains every queued outgoing message, so each call sees only what was sent since the
        /// previous call.
        /// </summary>
        string[] sent()
        {
            var types = new System.Collections.Generic.List<string>();
            string json;
            while (wargSession.TryTakeOutgoing(out json)) types.Add(json);
            return types.ToArray();
        }

        void logIn()
        {
            // The frames between steps let the session start and then let the account and social
            // providers handle AccountInfo.
            session.Initialize(wargSession);
            EngineLoop.Frame();
            wargSession.Receive("{\"type\":\"AccountInfo\",\"account\":{\"accountID\":\"1001\",\"username\":\"alice\",\"attributes\":[]}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        static string presences(params string[] friends)
        {
            return "{\"type\":\"FriendPresences\",\"friends\":[" + string.Join(",", friends) + "]}";
        }

        /// <summary>
        /// Builds one friend entry by plain concatenation with no escaping, so the values passed
        /// must not contain quotes.
        /// </summary>
        static string friend(string id, string name, string presence)
        {
            return "{\"accountId\":\"" + id + "\",\"username\":\"" + name + "\",\"presence\":\"" + presence + "\"}";
        }

        [Fact]
        public void FriendsAndTheirPresenceComeFromTheSessionAndAFriendsRowFollowsThem()
        {
            EngineLoop.Frame();
            // Without an account, the provider must not ask for presences yet.
            Assert.DoesNotContain(sent(), m => m.Contains("GetFriendPresences"));

            logIn();
            Assert.Contains(sent(), m => (string)JObject.Parse(m)["type"] == "GetFriendPresences");
            // Self is already filled from the account, but Initialized waits for the first
            // FriendPresences reply.
            Assert.False(social.Initialized);
            Assert.Equal("alice", social.Self.Screenname);

            wargSession.Receive(presences(friend("1002", "bob", "Offline"), friend("1003", "carol", "InGame")));
            EngineLoop.Frame();
            Assert.True(social.Initialized);
            Assert.Equal(new[] { "bob", "carol" }, social.Friends.Select(f => f.Screenname));
            var bob = social.GetFriendByAccountID(new AccountID("1002"));
            Assert.False(bob.IsOnline);
            // Carol is InGame, which does not count as available for a challenge.
            Assert.False(social.Friends[1].AvailableForChallenge);

            // A friend's row: its name, and a button usable only while the friend is there.
            var row = Create<SubscriptionProvider>();
            row.Data = bob.Composition;
            var label = new GameObject("name");
            label.transform.SetParent(row.transform);
            var button = label.AddComponent<Button>();
            label.AddComponent<Text>();
            label.AddComponent<FriendNameRenderer>().button = button;
            EngineLoop.Frame();
            Assert.Equal("bob", label.GetComponent<Text>().text);
            Assert.False(button.interactable);

            // This FriendsData wraps a copy of the list. Its version is saved to show that a
            // presence change inside one friend still bumps it.
            var list = new VersionedList<Friend>();
            list.Set(social.Friends);
            var data = new FriendsData(list, new VersionedList<FriendInvite>(), social.CurrentChallenge);
            var version = data.Version;

            wargSession.Receive(presences(friend("1002", "bob", "Online")));
            EngineLoop.Frame();
            EngineLoop.Frame();
            // The update changes the existing Friend object rather than replacing it, and the
            // row's button follows the new presence.
            Assert.Same(bob, social.Friends[0]);
            Assert.True(bob.AvailableForChallenge);
            Assert.True(button.interactable);
            Assert.NotEqual(version, data.Version);
        }

        [Fact]
        public void ThePlayersPresenceGoesToTheServerAndADisconnectForgetsTheFriends()
        {
            logIn();
            wargSession.Receive(presences(friend("1002", "bob", "Online")));
            EngineLoop.Frame();
            // Empties the queue so that the next sent() holds only the SetPresence message.
            sent();
            Friend removed = null;
            social.OnFriendRemoved += f => removed = f;

            social.SetSelfStatus(Presence.Observing);
            var message = JObject.Parse(sent().Single());
            Assert.Equal("SetPresence", (string)message["type"]);
            Assert.Equal("Observing", (string)message["presence"]);
            Assert.Equal(Presence.Observing, social.Self.CurrentStatus);

            // Terminating the session raises OnFriendRemoved for bob and returns the provider to
            // uninitialized.
            session.Terminate(WargSession.DisconnectReasons.SERVER_SHUTDOWN);
            EngineLoop.Frame();
            Assert.Equal("bob", removed.Screenname);
            Assert.Empty(social.Friends);
            Assert.False(social.Initialized);
        }
    }
}
