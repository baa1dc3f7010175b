/*
 * Matchmaking request that starts a campaign node game. GetRequest builds a MicroCampaignPlayGame
 * from the stored campaign and node IDs plus the deck and totem picked through an optional
 * SelectDeck command. extendMatchContext adds a GameMode component set to Campaign to the match
 * context.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using phoenix.advancedCampaign.messages;
using phoenix.campaign.data;
using phoenix.data.context;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.play.commands;

namespace phoenix.advancedCampaign.command
{
	public class StartAdvancedCampaignGame : MatchRequest
	{
		private readonly CampaignID campaignID;
		private readonly CampaignID nodeID;
		private readonly SelectDeck selectDeckCommand;

		public StartAdvancedCampaignGame(CampaignID campaignID, CampaignID nodeID, SelectDeck selectDeckCommand)
		{
			this.campaignID = campaignID;
			this.nodeID = nodeID;
			this.selectDeckCommand = selectDeckCommand;
		}

		protected override solnerex.core.matchmaking.IRequest GetRequest()
		{
			// Without a SelectDeck command, both the deck and the totem are sent as null.
			DeckID deckID = selectDeckCommand == null ? null : selectDeckCommand.SelectedDeck.DeckID;
			ArchetypeID totemID = selectDeckCommand == null ? null : selectDeckCommand.SelectedTotem;

			return new MicroCampaignPlayGame(campaignID, nodeID, deckID, totemID);
		}

		protected override void extendMatchContext(DataComposition contextObj)
		{
			GameMode gameMode = contextObj.Add(new GameMode());
			gameMode.Mode = GameModes.Campaign;
		}
	}
}
