/*
 * Builds the session, account, social and chat providers on an AsyncWargSession, feeds that
 * session server messages as JSON, and checks when the chat provider starts and what a sent
 * private line produces. The constructor creates every provider before it initializes the session.
 * The test then pushes account info and friend presences, flips the away flag, sends a line, and
 * reads the newest outgoing JSON the session queued.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.chat;
using phoenix.data;
using phoenix.projects.phoenix.data.social;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.chat.data;
using solnerex.core.chat.messages.outgoing;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// The game's chat provider (PhoenixChatProvider, which PlayMatch asks whether the player is away): it starts once
    /// the friends are in, and tells each chat line the player sends, from the player to the friend.
    public class ChatProviderTests : TestEngine
    {
        /// <summary>
        /// The test pushes incoming JSON into this session with Receive and drains what the client
        /// sends with TryTakeOutgoing.
        /// </summary>
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly PhoenixChatProvider chat;

        public ChatProviderTests()
        {
            // Attribute definitions are registered first, ahead of every provider created below.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            // The account source is given the session provider, so the session provider must
            // already exist here.
            account.SetSource(new WargAccountSource(account, session));
            Create<PhoenixSocialProvider>();
            chat = Create<PhoenixChatProvider>();
            // The session is initialized only after all providers exist, and one frame runs before
            // any message arrives.
            session.Initialize(wargSession);
            EngineLoop.Frame();
        }

        /// <summary>
        /// Drains every queued outgoing message and returns the newest. Earlier ones are discarded,
        /// and the result is null when nothing was queued.
        /// </summary>
        string lastSent()
        {
            string json, last = null;
            while (wargSession.TryTakeOutgoing(out json)) last = json;
            return last;
        }

        [Fact]
        public void TheChatStartsOnceTheFriendsAreInAndASentLineGoesFromThePlayerToTheFriend()
        {
            wargSession.Receive("{\"type\":\"AccountInfo\",\"account\":{\"accountID\":\"1001\",\"username\":\"alice\",\"attributes\":[]}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            // Two frames after account info the chat is still not initialized, so account info
            // alone does not start it.
            Assert.False(chat.Initialized);

            wargSession.Receive("{\"type\":\"FriendPresences\",\"friends\":[{\"accountId\":\"1002\",\"username\":\"bob\",\"presence\":\"Online\"}]}");
            // RunUntil runs frames until the chat reports itself initialized after the friend
            // presences, with a limit of 1f.
            Assert.True(EngineLoop.RunUntil(() => chat.Initialized, 1f));
            Assert.False(chat.ChatData.Away);
            ulong version = chat.ChatData.Version;
            chat.ChatData.Away = true;
            // Setting Away must change the chat data's Version.
            Assert.NotEqual(version, chat.ChatData.Version);

            var told = new List<PrivateChatMessage>();
            chat.PrivateMessageSent += told.Add;
            // Sends "gg" to account 1002 with the purpose "chat". The PrivateMessageSent handler
            // subscribed above must be called exactly once.
            chat.Send(new PrivateChat(new AccountID("1002"), "gg", "chat"));

            var sent = JObject.Parse(lastSent());
            Assert.Equal("PrivateChat", (string)sent["type"]);
            Assert.Equal("1002", (string)sent["accountID"]);
            Assert.Equal("gg", (string)sent["message"]);
            var line = Assert.Single(told);
            // The sender fields match the AccountInfo message, and the recipient name and online
            // flag match the FriendPresences entry for 1002.
            Assert.Equal(new AccountID("1001"), line.SenderID);
            Assert.Equal("alice", line.SenderUsername);
            Assert.Equal(new AccountID("1002"), line.RecipientID);
            Assert.Equal("bob", line.RecipientUsername);
            Assert.Equal("chat", line.Purpose);
            Assert.True(line.RecipientOnline);
            // A line the player sent is not marked unread.
            Assert.False(line.Unread);
        }
    }
}
