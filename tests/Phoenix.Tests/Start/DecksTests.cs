using System.IO;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// The decks as GameInit joins them: Decks with a WargDecksSource; DeckFolder builds the player's local decks through them.
    public class DecksTests : TestEngine
    {
        const string Card = "6a1c3e52-0b7e-4f43-9d0a-1f2b3c4d5e01", Other = "6a1c3e52-0b7e-4f43-9d0a-1f2b3c4d5e02";
        readonly SessionProvider session;
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly Decks decks;

        public DecksTests()
        {
            session = Create<SessionProvider>();
            decks = Create<Decks>();
        }

        class Factory : IDeckFactory
        {
            public DeckComponent Create(SerializableDeck deck)
            {
                return new DataComposition().Add(new DeckComponent(deck.DeckID, deck.Name, Pile.GetPiles(deck), deck.DeckLocked, deck.Attributes));
            }
        }

        [Fact]
        public void TheDecksAreAskedForOnceTheSessionIsUpAndFilledFromItsAnswer()
        {
            decks.SetSource(new WargDecksSource(session, new Factory(), null));
            EngineLoop.Frame();
            string json;
            Assert.False(wargSession.TryTakeOutgoing(out json));

            session.Initialize(wargSession);
            EngineLoop.Frame();
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"GetDecks\"}", json);
            EngineLoop.Frame();
            Assert.False(wargSession.TryTakeOutgoing(out json));
            Assert.False(decks.Initialized);

            wargSession.Receive("{\"type\":\"DeckList\",\"decks\":[{\"deckID\":\"3f0e8a4c-5d21-4c6b-8a7e-000000000001\",\"name\":\"Embers\",\"deckLocked\":true," +
                                "\"piles\":{\"GeneralPile\":[\"" + Card + "\",\"" + Other + "\",\"" + Card + "\"]},\"attributes\":[]}]}");
            EngineLoop.Frame();

            Assert.True(decks.Initialized);
            var deck = decks.All[new DeckID("3f0e8a4c-5d21-4c6b-8a7e-000000000001")];
            Assert.Equal("Embers", deck.Name);
            Assert.True(deck.DeckLocked);
            Assert.Equal(new[] { 2, 1 }, deck.Piles["GeneralPile"].Select(p => p.Value).ToArray());
            Assert.Equal(new[] { Card, Card, Other }, deck.ToSerializableDeck().Piles["GeneralPile"].Select(id => id.ToString()).ToArray());
        }

        [Fact]
        public void ADisconnectEmptiesTheDecksAndTheNextSessionAsksAgain()
        {
            session.Initialize(wargSession);
            decks.SetSource(new WargDecksSource(session, new Factory(), d => d.DeckLocked != true));
            wargSession.Receive("{\"type\":\"DeckList\",\"decks\":[{\"deckID\":\"3f0e8a4c-5d21-4c6b-8a7e-000000000001\",\"name\":\"A\"}," +
                                "{\"deckID\":\"3f0e8a4c-5d21-4c6b-8a7e-000000000002\",\"name\":\"Locked\",\"deckLocked\":true}]}");
            EngineLoop.Frame();
            Assert.Equal(new[] { "A" }, decks.All.Values.Select(d => d.Name).ToArray());

            session.Terminate(WargSession.DisconnectReasons.Reconnect);
            EngineLoop.Frame();
            Assert.False(decks.Initialized);
            Assert.Empty(decks.All);

            var next = new AsyncWargSession();
            session.Initialize(next);
            EngineLoop.Frame();
            string json;
            Assert.True(next.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"GetDecks\"}", json);
        }

        [Fact]
        public void DeckFolderBuildsADeckFileWrittenToItsFolderThroughTheDecks()
        {
            decks.SetSource(new WargDecksSource(session, new Factory(), null));
            var folder = Path.Combine(Application.persistentDataPath, "Decks");
            Directory.CreateDirectory(folder);
            var deckFolder = new DeckFolder(folder, decks);
            Assert.Empty(deckFolder.Decks);

            File.WriteAllLines(Path.Combine(folder, "Burn.txt"), new[] { Card, Card, Other, Card });
            var waited = System.Diagnostics.Stopwatch.StartNew();
            while (deckFolder.Decks.Count == 0 && waited.ElapsedMilliseconds < 5000) System.Threading.Thread.Sleep(20);

            var deck = deckFolder.Decks.Single();

            Assert.Equal("Burn", deck.Name);
            Assert.Equal(3, deck.Piles["GeneralPile"].Single(p => p.Key.ToString() == Card).Value);
            Assert.Equal(4, deck.ToSerializableDeck().Piles["GeneralPile"].Length);
        }
    }
}
