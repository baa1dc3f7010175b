/*
 * Network message reporting that a sideboard save failed, with its game, the deck validation
 * result and a consistency-failure flag.
 */
using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.data.DeckEditor.message
{
    [SolnerexJsonMessage(false)]
    public class SideboardSaveFailed : NetworkMessageEvent
    {
        [JsonName("gameID")]
        public GameID gameID;

        [JsonName("result")]
        public DeckValidationResult Validation;

        [JsonName("consistencyFailed")]
        public bool ConsistencyFailed;
    }
}
