using solnerex.core;
using solnerex.core.data.composition;
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.data;
using phoenix.campaign;
using phoenix.campaign.data;

namespace phoenix.data.context
{
    /// Context object for one visit to an advanced campaign: the campaign and the chapter and node last played.
    public class AdvancedCampaignContext : DataComponent
    {
        public readonly CampaignID CampaignID;
        public int LastPlayedChapter;
        public DataComposition LastPlayedNode;
        public bool WonMatch;

        public AdvancedCampaignContext(CampaignID campaignID)
        {
            CampaignID = campaignID;
        }

        /// The chapter and node the campaign screen opens on: the node last played, unless it was won (or can't be
        /// played again), then the first available node; failing both, a replayable node of the last visible chapter.
        public void GetInitialChapterAndNodeSelection(out int chapterIndex, out DataComposition node)
        {
            // Needs an AdvancedCampaignProvider and reads this campaign's node data from it.
            var nodes = Finder.FindOrThrow<AdvancedCampaignProvider>().All[CampaignID].GetOne<AdvancedCampaignNodeData>();
            chapterIndex = 0;
            node = null;
            // A campaign without chapters yields chapter 0 and no node.
            if (nodes.ChapterCount == 0)
            {
                return;
            }

            int lastChapter;
            DataComposition lastNode = findLastPlayedNode(nodes, out lastChapter);
            bool lastSelectable = lastNode != null && AdvancedCampaignNodeData.IsSelectableNode(lastNode, true);
            // After a win, selection moves on to the first available node instead of the one just
            // played.
            if (lastSelectable && !WonMatch)
            {
                chapterIndex = lastChapter;
                node = lastNode;
                return;
            }

            int found;
            int availableChapter = nodes.GetFirstAvailableChapterIndex();
            // The chapter comes from found, which can differ from availableChapter.
            if (availableChapter >= 0 && nodes.ChapterHasValidSelectableNode(availableChapter, false, out found, out node))
            {
                chapterIndex = found;
                return;
            }

            // The last node still exists but can't be reopened as is: keep its chapter, and select
            // it only if it is selectable.
            if (lastNode != null)
            {
                chapterIndex = lastChapter;
                node = lastSelectable ? lastNode : null;
                return;
            }

            // Clamped to 0..ChapterCount-1. With 3 chapters, a last visible index of -1 gives 0
            // and 5 gives 2.
            chapterIndex = System.Math.Max(0, System.Math.Min(nodes.GetLastVisibleChapterIndex(), nodes.ChapterCount - 1));
            // The result is not checked; node is whatever this call puts out.
            nodes.ChapterHasValidSelectableNode(chapterIndex, true, out found, out node);
        }

        // The campaign's data is rebuilt on each status from the server, so the node last played is looked up by its id.
        private DataComposition findLastPlayedNode(AdvancedCampaignNodeData nodes, out int chapter)
        {
            // A chapter of -1 with a null result means the node was not found.
            chapter = -1;
            if (LastPlayedNode == null)
            {
                return null;
            }

            CampaignID id = LastPlayedNode.GetOne<NodeData>().Node;
            for (int i = 0; i < nodes.ChapterCount; i++)
            {
                foreach (DataComposition candidate in nodes.GetNodesForChapter(i))
                {
                    if (candidate.GetOne<NodeData>().Node == id)
                    {
                        chapter = i;
                        return candidate;
                    }
                }
            }

            return null;
        }
    }
}
