/*
 * Match request that starts a campaign game for a given solitaire ID. It builds a CampaignPlayGame
 * message that carries the selected deck's ID when a deck selector was supplied.
 */
using solnerex.core.match;
using solnerex.core.matchmaking;
using phoenix.campaign.messages;
using phoenix.matchmaking;
using phoenix.play.commands;

namespace phoenix.campaign.command
{
    internal class StartCampaignGame : MatchRequest
    {
        private readonly SelectDeck selectDeck;
        private readonly SolitaireID solitaireId;

        public StartCampaignGame(SolitaireID solitaireId, SelectDeck selectDeck)
        {
            this.solitaireId = solitaireId;
            this.selectDeck = selectDeck;
        }

        protected override IRequest GetRequest()
        {
            // Without a SelectDeck the message carries a null deck ID.
            var deckId = (selectDeck != null ? selectDeck.SelectedDeck.DeckID : null);
            return new CampaignPlayGame(solitaireId, deckId);
        }
    }
}
