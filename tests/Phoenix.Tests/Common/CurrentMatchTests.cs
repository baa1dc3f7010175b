/*
 * Tests CurrentMatch, which takes match and game messages from the session and holds the state of
 * the running match: its ID, options, players, entities and end. The constructor starts the test
 * session and creates Selection, EntitiesProvider, CommandParser and CurrentMatch before a first
 * frame. receive feeds one JSON message and runs two frames so it is handled. matchFound sends a
 * MatchFound for game g1 with extra options. state builds a SerializedGameState with three nested
 * entities. Outgoing messages such as ResignGame are read back from the session's queue.
 */
using System;
using Newtonsoft.Json.Linq;
using phoenix.data;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Common
{
    public class CurrentMatchTests : TestEngine
    {
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly CurrentMatch match;
        readonly Selection selection;
        readonly EntitiesProvider entities;

        public CurrentMatchTests()
        {
            StartSession(session);
            selection = Create<Selection>();
            entities = Create<EntitiesProvider>();
            Create<CommandParser>();
            match = Create<CurrentMatch>();
            EngineLoop.Frame();
        }

        void receive(string json)
        {
            session.Receive(json);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        /// <summary>
        /// The options text is pasted after the gameHandler entry, so it must start with a comma;
        /// an empty string gives a PhoenixVersus match with no other options.
        /// </summary>
        void matchFound(string options)
        {
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"" + options + "}}");
        }

        static SerializedGameState state(params string[] players)
        {
            // Entities 1, 2 and 3 form a chain, each the parent of the next, and the state's
            // GameNumber is 2.
            var json = "{\"gameID\":\"g1\",\"gameOptions\":{\"GameNumber\":\"2\"},\"playerAccounts\":[\"" + string.Join("\",\"", players) +
                       "\"],\"entities\":[{\"entityID\":1},{\"entityID\":2,\"parentID\":1},{\"entityID\":3,\"parentID\":2}]}";
            return JsonFx.Json.JsonReader.Deserialize<SerializedGameState>(json);
        }

        [Fact]
        public void MatchFoundFromTheServerSetsUpTheCurrentMatchFromItsOptions()
        {
            var participants = "[{\"accountID\":\"1001\",\"username\":\"Ada\",\"image\":\"ada.png\"},{\"accountID\":\"2002\",\"username\":\"Bo\",\"image\":\"bo.png\"}]";
            // All option values are strings. GameNumber, PlayerWonList and participantData are
            // parsed from them; the last two are JSON inside a string, and JsonConvert.ToString
            // escapes participantData for the outer message.
            matchFound(",\"GameNumber\":\"3\",\"SolitaireID\":\"123805c6-bbc3-46f6-8d10-c8bad61a568d\",\"Reconnecting\":\"true\"," +
                       "\"tournamentDefID\":\"t-9\",\"2outof3Game\":\"true\",\"ShowDefeatScreen\":\"false\",\"ModifyBigHitNumber\":\"7\"," +
                       "\"PlayerWonList\":\"[\\\"2002\\\"]\",\"ClientGameMode\":\"Versus\",\"participantData\":" + Newtonsoft.Json.JsonConvert.ToString(participants));

            Assert.True(match.InMatch);
            Assert.Equal(new GameID("g1"), match.GameID);
            Assert.Equal(3, match.GameNumber);
            Assert.Equal("123805c6-bbc3-46f6-8d10-c8bad61a568d", match.SolitaireID.ToString());
            Assert.True(match.Reconnecting);
            Assert.Equal("t-9", match.TournamentID.ToString());
            Assert.True(match.MultigameMatch);
            // No victory-screen option was sent, yet ShowVictoryScreen is true.
            Assert.True(match.ShowVictoryScreen);
            Assert.False(match.ShowDefeatScreen);
            Assert.Equal(7, match.AlternateLargeDamageThreshold);
            // Account 2002, listed once in PlayerWonList, has one win.
            Assert.Equal(1, match.SidedeckData.GetOne<WinLossData>().WinnerMap[new AccountID("2002")]);
            Assert.True(match.IsPVPGame);
            // The handler PhoenixVersus with ClientGameMode Versus yields the Ranked mode.
            Assert.Equal(phoenix.enums.GameModes.Ranked, match.Mode);
            // The opponent is the participant that is not the local account 1001.
            Assert.Equal("Bo", match.OpponentName);
            Assert.Equal("bo.png", match.OpponentImage);
        }

        [Fact]
        public void ASolitaireGameIsNotPvpAndAnUnknownHandlerIsAnError()
        {
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixSolitaire\",\"OpponentName\":\"Tutor\"}}");
            Assert.False(match.IsPVPGame);
            Assert.Equal("Tutor", match.OpponentName);
            Assert.Null(match.TournamentID);

            // The handler is checked when MatchFound is called directly, and Chess throws.
            Assert.Throws<NotImplementedException>(() => match.MatchFound(new solnerex.core.matchmaking.messages.incoming.MatchFound
            {
                GameID = new GameID("g2"),
                GameOptions = { { "gameHandler", "Chess" } },
            }));
        }

        [Fact]
        public void TheGameStateBuildsTheEntitiesWithThePlayerFirst()
        {
            matchFound("");
            // The accounts are listed with 2002 first, yet Player1 is 1001, the local account.
            match.GameInitialized(state("2002", "1001"));

            Assert.Equal(new AccountID("1001"), match.Player1AccountID);
            Assert.Equal(new AccountID("2002"), match.Player2AccountID);
            Assert.False(match.IsObserving);
            // The game number now comes from the state's options: 2.
            Assert.Equal(2, match.GameNumber);
            Assert.Same(match.AnimationEntities, entities.Entities);
            var card = entities.Entities.All[new EntityID(3)];
            Assert.Equal(new EntityID(2), card.Parent.EntityID);
            Assert.Equal(new EntityID(1), entities.Entities.Playmat.EntityID);

            var second = state("2002", "1001");
            // Dropping entity 3 and initializing again rebuilds the entities rather than merging
            // them, so only 1 and 2 remain.
            second.Entities.RemoveAt(2);
            match.GameInitialized(second);
            Assert.Equal(2, entities.Entities.Count);
            Assert.False(entities.Entities.All.ContainsKey(new EntityID(3)));

            // The end of the match animation clears both the match and the entities.
            match.MatchAnimationEnded(match.GameID);
            Assert.False(match.InMatch);
            Assert.Null(entities.Entities);
        }

        [Fact]
        public void GameEndedInASequenceEndsTheOfferAndTellsWhoWon()
        {
            matchFound("");
            selection.BeginOffer(JsonFx.Json.JsonReader.Deserialize<TestOffer>("{\"gameID\":\"g1\",\"counter\":4}"));

            // A GameEnded for another game is ignored: there is no end message and the offer
            // stays.
            receive("{\"type\":\"SequenceMessage\",\"sequenceID\":\"s1\",\"msg\":{\"type\":\"GameEnded\",\"gameID\":\"other\",\"winners\":[\"1001\"]}}");
            Assert.Null(match.EndMsg);
            Assert.NotNull(selection.OfferMessage);

            receive("{\"type\":\"SequenceMessage\",\"sequenceID\":\"s2\",\"msg\":{\"type\":\"GameEnded\",\"gameID\":\"g1\",\"winners\":[\"2002\"]}}");
            Assert.True(match.ReceivedMatchEndMessage);
            Assert.Null(selection.OfferMessage);
            // The winner, 2002, is not the local account.
            Assert.False(match.DidLocalPlayerWin());
        }

        [Fact]
        public void ResignWritesResignGameOnceAndNotAfterTheGameCompleted()
        {
            matchFound(",\"GameNumber\":\"2\"");
            match.Resign();
            // The second call sends nothing more, so exactly one ResignGame goes out, with its
            // game number parsed from the options string.
            match.Resign();

            string json;
            Assert.True(session.TryTakeOutgoing(out json));
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"ResignGame\",\"gameID\":\"g1\",\"gameNumber\":2}"), JObject.Parse(json)));
            Assert.False(session.TryTakeOutgoing(out json));

            // A fresh MatchFound for the same game, which then completes; resigning after that
            // sends nothing.
            matchFound("");
            receive("{\"type\":\"PhoenixGameCompleted\",\"gameID\":\"g1\",\"gameType\":\"Versus\"}");
            Assert.True(match.ReceivedMatchEndMessage);
            match.Resign();
            Assert.False(session.TryTakeOutgoing(out json));
        }

        [Fact]
        public void StoppedObservingEndsTheObservedMatch()
        {
            matchFound("");

            receive("{\"type\":\"StoppedObserving\",\"gameID\":\"other\"}");
            Assert.True(match.InMatch);

            receive("{\"type\":\"StoppedObserving\",\"gameID\":\"g1\"}");
            // Stopping observation of this game counts as resigning and ends the match, so a later
            // Resign sends nothing.
            Assert.True(match.Resigned);
            Assert.NotNull(match.ObservingMsg);
            Assert.False(match.InMatch);
            match.Resign();
            string json;
            Assert.False(session.TryTakeOutgoing(out json));
        }

        /// <summary>
        /// Lets the test deserialize a plain selection offer for game g1.
        /// </summary>
        public class TestOffer : SelectionMessage {}
    }
}
