/*
 * Outgoing JSON message for joining an async tournament, carrying the tournament ID, the currency
 * to pay with and an optional deck and totem. Each field is serialized under the name given by its
 * JsonName attribute; deck and totem default to null when not passed.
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
    public class PhoenixJoinAsyncTournament
    {
        [JsonName("tournamentID")]
        public TournamentID TournamentID;

        [JsonName("currency")]
        public string Currency;

        [JsonName("deckID")]
        public DeckID DeckID;

        [JsonName("selectedTotem")]
        public ArchetypeID selectedTotem;

        public PhoenixJoinAsyncTournament(solnerex.core.tournament.TournamentID tID, string currency, DeckID deckID = null, ArchetypeID totem = null)
        {
            this.TournamentID = tID;
            this.Currency = currency;
            DeckID = deckID;
            selectedTotem = totem;
        }
    }
}
