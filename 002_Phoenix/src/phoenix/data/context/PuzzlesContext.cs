using solnerex.core.data.composition;
using phoenix.campaign.data;

namespace phoenix.data.context
{
    /// Context object for one visit to the puzzles: the category and puzzle last played and whether it was solved.
    public class PuzzlesContext : DataComponent
    {
        public CampaignID LastPlayedCategoryID;
        public CampaignID LastPlayedPuzzleID;
        public bool SolvedLastPuzzle;
    }
}
