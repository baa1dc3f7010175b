/*
 * Records the chapter of an advanced-campaign node whose status is Available, looking it up once
 * at construction.
 */
using phoenix.advancedCampaign;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.data;
using phoenix.enums;
using System.Linq;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.data.providers;


namespace phoenix.dailyQuests
{
	internal class CampaignQuestData : DataComponent
	{
		public NodeChapter.Chapters CurrentChapter { get; private set; }

		public CampaignQuestData()
		{
			AdvancedCampaignProvider provider;
			Finder.TryFind(out provider);

			// All is searched in its enumeration order, and the first Available node wins.
			NodeData newestNode = provider.All.FirstOrDefault(x => x.Value.GetOne<NodeData>().Status == OpponentStatus.Available).Value.GetOne<NodeData>();
			// Without an available node there is no chapter to report, so construction throws.
			if (newestNode == null)
				throw new System.NullReferenceException("No available campaign node found.");

			CurrentChapter = newestNode.GetOne<NodeChapter>().Chapter;

		}
	}
}
