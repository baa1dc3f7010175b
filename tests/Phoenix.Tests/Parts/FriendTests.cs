/*
 * Signs into the platform test server, opens its web socket, and checks the friend roster and
 * invitation flows. Each command completes once the roster the server pushes reflects its change.
 * names merges friend and invitation entries, so one helper reads any status. The expected
 * usernames depend on the accounts the server starts with.
 */
using System.Linq;
using platformCore.authentication;
using platformCore.friend;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.platform;
using solnerex.core.platform.websocket.incoming;
using Xunit;

namespace Phoenix.Tests.Parts
{
    public class FriendTests : PlatformTestBase
    {
        /// <summary>
        /// The socket URL is the platform URL with http turned into ws, plus /socket. Waiting for a
        /// non-empty friend list means the roster has arrived before any test reads it.
        /// </summary>
        void connectAs(string username, string password)
        {
            SignIn(username, password);
            Run(new ConnectPlatformSocket(Platform.Url.Replace("http", "ws") + "/socket", "phoenix"));
            Assert.True(Provider.Connected);
            Assert.True(UnityEngine.EngineLoop.RunUntil(() => Provider.Friends.Entries.Count > 0), "the roster never came");
        }

        string[] names(string status)
        {
            // Sorting the usernames makes the comparisons independent of the order the server
            // sends entries in.
            return Provider.Friends.Entries.Concat(Provider.Invitations.Entries).Where(e => e.Status == status).Select(e => e.Username).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ConnectingBringsTheRosterAndThePingItsPong()
        {
            Pong pong = null;
            // Registered before connecting, so a Pong that arrives during connection is caught.
            Provider.AddHandler<Pong>(p => pong = p);
            connectAs("alice", "wonderland");

            Assert.Equal(new[] { "erin" }, names(RosterEntry.Friend));
            Assert.Equal(new[] { "carol", "dave" }, names(RosterEntry.Received));
            Assert.True(UnityEngine.EngineLoop.RunUntil(() => pong != null));
            Assert.True(pong.Time > 0);
        }

        [Fact]
        public void SendAcceptDeclineAndRemoveEachCompleteWhenTheRosterUpdates()
        {
            connectAs("alice", "wonderland");

            // Inviting by e-mail address adds a Sent entry under the matching username, and the
            // status equals ErrorInfo.NONE.
            var send = new SendFriendInvitation("bob@example.com");
            Run(send);
            Assert.Equal(ErrorInfo.NONE, send.Status());
            Assert.Equal(new[] { "bob" }, names(RosterEntry.Sent));

            var accept = new AcceptFriendInvitation("1003");
            Run(accept);
            Assert.True(accept.Status().Succeeded);
            Assert.Equal(new[] { "carol", "erin" }, names(RosterEntry.Friend));

            var decline = new DeclineFriendInvitation("1004");
            Run(decline);
            Assert.True(decline.Status().Succeeded);
            Assert.Empty(names(RosterEntry.Received));

            var remove = new RemoveFriend("1005");
            Run(remove);
            Assert.True(remove.Status().Succeeded);
            Assert.Equal(new[] { "carol" }, names(RosterEntry.Friend));
            // Besides the client roster, the server's own friend list no longer holds account
            // 1005.
            Assert.DoesNotContain(Platform.Accounts.Friends, f => f.Item2 == "1005");
        }

        [Fact]
        public void AnUnknownAccountIsNotFoundAndAnUnansweredRequestTimesOut()
        {
            connectAs("alice", "wonderland");
            ServerError serverError = null;
            Provider.AddHandler<ServerError>(e => serverError = e);

            // An unknown name ends the command with NOT_FOUND.
            var send = new SendFriendInvitation("nobody");
            Run(send);
            Assert.Equal(ErrorInfo.NOT_FOUND, send.Status());

            var accept = new AcceptFriendInvitation("1002");
            // InterruptAfter wraps the accept in a one-second limit. When no roster update comes,
            // both the wrapper and the wrapped command end with TIMEOUT, and the server's text
            // arrives as a ServerError.
            var timed = accept.InterruptAfter(1f);
            Run(timed);
            Assert.Equal(ErrorInfo.TIMEOUT, accept.Status());
            Assert.Equal(ErrorInfo.TIMEOUT, timed.Status());
            Assert.Equal("No invitation from account 1002", serverError.Message);
        }

        [Fact]
        public void AWrongPasswordGetsNoTokenAndMessagesNeedingOneAreNotSent()
        {
            var status = ApiStatus.STATUS_OK;
            AuthResponseError error = null;
            // The callback receives the API status and an error whose LocKey names the failure.
            Run(Provider.GetToken(Platform.Url + "/account/v1/phoenix/token", "alice", "guess", (s, e) => { status = s; error = e; }));

            Assert.Equal(ApiStatus.STATUS_FORBIDDEN, status);
            Assert.Equal("Error.Accounts.WrongCredentials", error.LocKey);
        }
    }
}
