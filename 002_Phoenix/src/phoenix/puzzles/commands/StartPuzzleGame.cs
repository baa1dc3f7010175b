/*
 * Match request for one puzzle node. It sends MicroCampaignPlayGame with the category and node ids
 * and adds a GameMode set to Campaign to the match context.
 */
using solnerex.core.data.composition;
using solnerex.core.matchmaking;
using phoenix.advancedCampaign.messages;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using phoenix.play.commands;


namespace phoenix.puzzles.commands
{

public class StartPuzzleGame : MatchRequest
{
    /// <summary>
    /// Node id is also a CampaignID, matching how PuzzleProvider stores node ids in NodeData.Node.
    /// </summary>
    private readonly CampaignID campaignID;
    private readonly CampaignID nodeID;

    public StartPuzzleGame(CampaignID campaignID, CampaignID nodeID)
    {
        this.campaignID = campaignID;
        this.nodeID = nodeID;
    }

    protected override IRequest GetRequest()
    {
        return new MicroCampaignPlayGame(campaignID, nodeID, null, null);
    }

    protected override void extendMatchContext(DataComposition contextObj)
    {
        GameMode gameMode = contextObj.Add(new GameMode());
        gameMode.Mode = GameModes.Campaign;
    }
}

}
