/*
 * Logs one account in through the full client and opens a second, raw connection for the friend
 * account 1005. It then checks both directions of a private chat line and of a direct match
 * challenge passing through the gateway. Listeners on the friend's connection record the latest
 * message of each type, and each step waits up to five seconds of engine frames.
 */
using System.Linq;
using phoenix.chat;
using phoenix.data.social.commands;
using phoenix.projects.phoenix.data.social;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.chat.messages.outgoing;
using solnerex.core.commands;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.incoming;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Server
{
    /// Alice's game and her friend erin, online on her own connection: the stand-in server passes their chat lines and
    /// alice's challenge on to each other.
    public class FriendMessagesTests : ServerTest
    {
        [Fact]
        public void AChatLineAndAChallengeReachTheOnlineFriendAndHerAnswersComeBack()
        {
            LogIn("alice", "wonderland");
            var erin = Connect("erin", "runner");
            PrivateChat line = null;
            SpecificClientMatchRequested challenge = null;
            erin.AddListener<PrivateChat>(m => line = m);
            erin.AddListener<SpecificClientMatchRequested>(m => challenge = m);
            var chat = Finder.FindOrThrow<PhoenixChatProvider>();
            var social = Finder.FindOrThrow<PhoenixSocialProvider>();
            // Chat and challenge are sent only after the friend shows up in the social provider's
            // list.
            Assert.True(EngineLoop.RunUntil(() => social.GetFriendByAccountID(new AccountID("1005")) != null, 5f));

            chat.Send(new PrivateChat(new AccountID("1005"), "hi erin", "chat"));
            Assert.True(EngineLoop.RunUntil(() => line != null, 5f), "erin got no line");
            // The friend sees the sender as 1001, the logged-in account.
            Assert.Equal("1001", line.AccountID.ToString());
            Assert.Equal("hi erin", line.Message);
            erin.Write(new PrivateChat(new AccountID("1001"), "hi alice", "chat"));
            var erinsChat = social.GetFriendByAccountID(new AccountID("1005"));
            // The reply is found among the chat data's messages for the friend's entry.
            Assert.True(EngineLoop.RunUntil(() => chat.ChatData.GetAllMessagesByFriend(erinsChat).Any(m => m.Message == "hi alice"), 5f));

            var request = new RequestMatchWithSingle(new AccountID("1005"), null);
            CommandUtil.Execute(request);
            // The request is still running at this point; it completes only once the friend
            // answers.
            Assert.True(EngineLoop.RunUntil(() => challenge != null, 5f), "erin got no challenge");
            Assert.Equal("1001", challenge.AccountID.ToString());
            // The rejection echoes the challenge's path and account ID back, which completes the
            // request as rejected.
            erin.Write(MatchmakingCommands.RejectMatchWithSpecificClient(challenge.Path, challenge.AccountID));
            Assert.True(EngineLoop.RunUntil(() => request.Completed, 5f));
            Assert.True(request.RequestState.Rejected);
        }
    }
}
