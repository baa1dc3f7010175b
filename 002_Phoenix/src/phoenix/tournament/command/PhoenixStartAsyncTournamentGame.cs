/*
 * Outgoing JSON message that starts the next game of an async tournament entry, with an optional
 * deck and totem serialized under their JsonName keys. As an ICancellableWargRequest it supplies a
 * CancelMatchRequest as the message to send when the request is cancelled.
 */
using solnerex.core.data.JSON;
using solnerex.core.archetypes;
using solnerex.core.deck;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.outgoing;
using solnerex.core.tournament;
using JsonFx.Json;

namespace phoenix.tournament.command
{
    [SolnerexJsonMessage(false)]
    public class PhoenixStartAsyncTournamentGame : ICancellableWargRequest
    {
        [JsonName("entryID")]
        public TournamentEntryID EntryID;

        [JsonName("deckID")]
        public DeckID DeckID;

        [JsonName("selectedTotem")]
        public ArchetypeID SelectedTotem;

        public PhoenixStartAsyncTournamentGame(TournamentEntryID entryID, DeckID deckID = null, ArchetypeID selectedTotem = null)
        {
            EntryID = entryID;
            DeckID = deckID;
            SelectedTotem = selectedTotem;
        }

        object ICancellableWargRequest.GetCancelMessage()
        {
            return new CancelMatchRequest();
        }
    }
}
