/*
 * Match request used for tournament games: GetRequest wraps the stored entry, deck and totem IDs
 * in a PhoenixStartAsyncTournamentGame message, and extendMatchContext adds a GameMode set to
 * Event to the match context. Deck and totem are optional and are passed through as null when
 * omitted.
 */
using solnerex.core.deck;
using phoenix.data.context;
using phoenix.enums;
using phoenix.play.commands;

namespace phoenix.tournament.command
{
    /// <summary>
    /// coordinates communication with wargaming service and adds appropriate
    /// match context data necessary to play an event match.
    /// </summary>
    internal class RequestTournamentGame : MatchRequest
    {
        private readonly solnerex.core.tournament.TournamentEntryID entryID;
        private readonly DeckID deckID;
        private readonly solnerex.core.archetypes.ArchetypeID totemID;

        public RequestTournamentGame(solnerex.core.tournament.TournamentEntryID entryID, DeckID deckID = null, solnerex.core.archetypes.ArchetypeID totem = null)
        {
            this.entryID = entryID;
            this.deckID = deckID;
            totemID = totem;
        }

        protected override solnerex.core.matchmaking.IRequest GetRequest()
        {
            return new PhoenixStartAsyncTournamentGame(entryID, deckID, totemID);
        }

        protected override void extendMatchContext(solnerex.core.data.composition.DataComposition contextObj)
        {
            GameMode gameMode = contextObj.Add(new GameMode());
            gameMode.Mode = GameModes.Event;
        }
    }
}
