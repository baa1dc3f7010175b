/*
 * Flattens the chapter-grouped nodes inherited from AdvancedCampaignNodeData into one sequence,
 * chapter by chapter in nodesByChapter order.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.data;

namespace phoenix.puzzles.data
{

public class PuzzleNodesData : AdvancedCampaignNodeData
{

    /// <summary>
    /// Get all nodes.
    /// </summary>
    public IEnumerable<DataComposition> GetAllNodes()
    {
        return nodesByChapter.SelectMany(a => a.Value);
    }
}

}
