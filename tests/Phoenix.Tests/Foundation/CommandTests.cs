/*
 * Runs platform commands through CommandUtil.Execute and checks chaining, branching on a command's
 * outcome, interrupting a chain, and the exceptions raised when a provider is absent. The
 * connected tests first sign in, open the platform socket and wait for the friend roster before
 * any friend command is sent. Commands advance only as the engine loop is stepped, so each check
 * runs after Run finishes or after an explicit frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using platformCore.authentication;
using platformCore.friend;
using platformCore.scoreboard;
using Phoenix.Tests.Parts;
using solnerex.core;
using solnerex.core.commands;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Foundation
{
    /// The command framework as the platform's commands run in it: chains, branches, interrupts and the finding of providers.
    public class CommandTests : PlatformTestBase
    {
        void connectAs(string username, string password)
        {
            SignIn(username, password);
            Run(new ConnectPlatformSocket(Platform.Url.Replace("http", "ws") + "/socket", "phoenix"));
            // A non-empty friends list shows the socket session is live before the test sends its
            // first invitation.
            Assert.True(EngineLoop.RunUntil(() => Provider.Friends.Entries.Count > 0), "the roster never came");
        }

        /// <summary>
        /// Wraps a chain so that Run steps it through CommandUtil.Execute rather than calling
        /// MoveNext on the chain itself.
        /// </summary>
        static IEnumerator onTheExecutor(IEnumerator routine)
        {
            yield return CommandUtil.Execute(routine);
        }

        [Fact]
        public void AChainRunsInOrderAndTakesTheBranchItsOutcomeLeadsTo()
        {
            connectAs("alice", "wonderland");
            var steps = new List<string>();

            var unknown = new SendFriendInvitation("nobody");
            var neverSent = new SendFriendInvitation("carol");
            // The invitation to an unknown name fails with code 404. ThenMaybe therefore never
            // starts the second invitation, OrElse records the error, and the trailing Then still
            // runs.
            Run(onTheExecutor(unknown.ThenMaybe(neverSent)
                .OrElse(error => steps.Add("failed " + error.Code))
                .Then(() => steps.Add("then"))));
            Assert.Equal(new[] { "failed 404", "then" }, steps);
            Assert.False(neverSent.Started);

            steps.Clear();
            // ThenEither picks its branch from the predicate on the finished command: a successful
            // send takes the first action, then the chain continues.
            Run(onTheExecutor(new SendFriendInvitation("bob@example.com")
                .ThenEither(sent => sent.Status().Succeeded, sent => steps.Add("sent"), sent => steps.Add("not sent"))
                .Then(() => steps.Add("then"))));
            Assert.Equal(new[] { "sent", "then" }, steps);
        }

        [Fact]
        public void AnInterruptReachesTheCommandRunningInsideAChain()
        {
            connectAs("alice", "wonderland");
            var accept = new AcceptFriendInvitation("1002"); // no invitation from 1002: no answer ever comes
            // The first step fails, yet Then still starts accept; WithInterrupt gives the chain
            // the Interrupt call used below.
            var chain = new SendFriendInvitation("nobody").Then(accept).WithInterrupt();

            CommandUtil.Execute(chain);
            Assert.True(EngineLoop.RunUntil(() => accept.Started));
            Assert.Contains(accept, Command.CommandRegistry.GetRunningCommands());

            // Interrupting the chain also ends the command running inside it. One frame later both
            // report TIMEOUT, and accept has left the registry of running commands.
            chain.Interrupt();
            EngineLoop.Frame();

            Assert.True(chain.Completed);
            Assert.Equal(ErrorInfo.TIMEOUT, chain.Status());
            Assert.Equal(ErrorInfo.TIMEOUT, accept.Status());
            Assert.DoesNotContain(accept, Command.CommandRegistry.GetRunningCommands());
        }

        [Fact]
        public void ACommandWhoseProviderIsMissingThrows()
        {
            // No scoreboard provider exists in this setup, so the first MoveNext throws and the
            // command is never registered as running.
            var fetch = new FetchScoreboard(false, 0, 10, null, null);

            Assert.Throws<InvalidOperationException>(() => fetch.MoveNext());
            Assert.DoesNotContain(fetch, Command.CommandRegistry.GetRunningCommands());

            // With the base's provider destroyed, SendFriendInvitation already throws in its
            // constructor, before any step runs.
            UnityEngine.Object.DestroyImmediate(Provider.gameObject);
            Assert.Throws<InvalidOperationException>(() => new SendFriendInvitation("bob"));
        }
    }
}
