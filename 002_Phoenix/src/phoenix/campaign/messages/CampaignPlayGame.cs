/*
 * Request to play a campaign game, serialized under the solitaireID and deckID keys. Because it is
 * both a network message and an IRequest, StartCampaignGame returns it directly.
 */
using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.match;
using solnerex.core.matchmaking;
using JsonFx.Json;

namespace phoenix.campaign.messages
{
    [SolnerexJsonMessage(false)]
    public class CampaignPlayGame : NetworkMessageEvent, IWargRequest, IRequest
    {
        [JsonName("solitaireID")]
        public readonly SolitaireID SolitaireID;

        [JsonName("deckID")]
        public DeckID DeckID;

        public CampaignPlayGame(SolitaireID solitaireID, DeckID deckID)
        {
            SolitaireID = solitaireID;
            DeckID = deckID;
        }
    }
}
