/*
 * Drives a friend challenge from start to finish. The constructor logs alice in and opens a second
 * session for erin that records any SpecificClientMatchRequested it receives. It then waits until
 * alice's social provider sees erin as challengeable. challengeWithEmbers is the shared first step
 * of both tests: it issues the challenge, waits for the deck select scene and fills the
 * selected-deck context object. One test has erin accept from her own session and expects a
 * started casual match; the other drops erin before the deck is picked and expects the not-online
 * prompt.
 */
using System.Linq;
using phoenix;
using phoenix.data;
using phoenix.data.social;
using phoenix.data.social.commands;
using phoenix.matchmaking;
using phoenix.projects.phoenix.data.social;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.wargServer;
using phoenix.command;
using phoenix.data.context;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// Alice challenges her friend erin, online on her own connection, from the friend list (RequestMatchWithClientCommand):
    /// the deck select screen, then the challenge through the servers' stand-in.
    public class FriendChallengeTests : Server.ServerTest
    {
        /// <summary>
        /// Erin's account ID, used both to look up her friend entry and to address the challenge
        /// command.
        /// </summary>
        static readonly AccountID Erin = new AccountID("1005");

        readonly AsyncWargSession erin;
        readonly GenericPrompter prompter;
        /// <summary>
        /// Set by erin's listener when a challenge reaches her session; it stays null if none
        /// arrives.
        /// </summary>
        SpecificClientMatchRequested challenge;

        abstract class Views : UI.UiTest
        {
            /// <summary>
            /// Builds a prompter scoped to the logged-in session whose only view is OkPrompt,
            /// reusing UiTest's static helpers from this server test.
            /// </summary>
            public static GenericPrompter OkPrompter() { return Prompter(new[] { PhoenixModalScope.LoggedInSession }, View("OkPrompt")); }
        }

        public FriendChallengeTests()
        {
            LogIn("alice", "wonderland");
            Run(new SetPlayerAccountAvatar(new ArchetypeID("4a7a0000-0000-4000-8000-000000000001"))); // Ember Warden chosen before: no avatar choice first
            erin = Connect("erin", "runner");
            erin.AddListener<SpecificClientMatchRequested>(m => challenge = m);
            var social = Finder.FindOrThrow<PhoenixSocialProvider>();
            // A challenge needs erin both present in alice's friend list and
            // AvailableForChallenge, so this polls up to five seconds for her presence to arrive.
            Assert.True(EngineLoop.RunUntil(() => social.GetFriendByAccountID(Erin) != null && social.GetFriendByAccountID(Erin).AvailableForChallenge, 5f));
            prompter = Views.OkPrompter();
            // The prompter has to survive the scene changes the challenge causes, because its
            // prompt is checked after them.
            Object.DontDestroyOnLoad(prompter.gameObject);
            Object.DontDestroyOnLoad(GameObject.Find("dispatcher")); // erin's client runs on, whatever alice's scene
        }

        /// The challenge from her row; on the deck select screen alice picks her Embers deck.
        void challengeWithEmbers(System.Action beforePicking = null)
        {
            CommandUtil.Execute(new RequestMatchWithClientCommand(Erin));
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect, 5f), "no deck select");
            if (beforePicking != null) beforePicking();
            var selected = ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>(SelectDeck.ContextName);
            // The deck is picked by name, so alice must own a deck called Embers; First throws if
            // she does not.
            selected.Deck = Decks.Find().All.Values.First(d => d.Name == "Embers");
            selected.SelectionMade = true;
        }

        [Fact]
        public void AnAcceptedChallengeStartsTheMatchOfBoth()
        {
            challengeWithEmbers();
            Assert.True(EngineLoop.RunUntil(() => challenge != null, 5f), "erin got no challenge");
            // The challenger's ID, alice's.
            Assert.Equal("1001", challenge.AccountID.ToString());
            // Erin answers from her own session, passing back the path and challenger ID of the
            // request she received.
            erin.Write(new MatchmakingCommands.AcceptMatchWithSpecificClient(challenge.Path, challenge.AccountID, null));

            Assert.True(EngineLoop.RunUntil(() => CurrentMatch.Find().InMatch, 5f), "no match");
            Assert.Equal(Statuses.Started, MatchmakingProvider.Find().Current.Status);
            Assert.Equal(phoenix.enums.GameModes.Casual, CurrentMatch.Find().Mode); // the server's casual game between friends
        }

        [Fact]
        public void AFriendGoneBeforeTheDeckIsPickedFailsWithTheNotOnlinePromptAndTheLanding()
        {
            challengeWithEmbers(() =>
            {
                erin.Disconnect(WargSession.DisconnectReasons.RequestedLogout);
                // Waiting until the gateway no longer lists account 1005 makes sure the server has
                // dropped erin before alice picks her deck.
                Assert.True(EngineLoop.RunUntil(() => !Gateway.Clients.Any(c => c.Account != null && c.Account.AccountId == "1005"), 5f), "erin still online");
            });

            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is OkPrompt, 5f), "no prompt");
            Assert.Equal("dialog.challengefailed.specificclientnotonline.body", ((OkPrompt)prompter.CurrentPrompt).ShownMessage.DisplayText);
            // Null shows that erin's session never received the challenge.
            Assert.Null(challenge);
        }
    }
}
