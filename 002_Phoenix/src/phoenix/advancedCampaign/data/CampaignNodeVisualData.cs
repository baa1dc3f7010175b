/*
 * Fixed set of a campaign node's visual settings: background, chapter icon and node prefab strings
 * plus an Invisible flag, all set at construction.
 */
using solnerex.core.data.composition;

namespace phoenix.advancedCampaign.data
{
	public class CampaignNodeVisualData : DataComponent
	{
		public readonly string BackgroundPrefab;
		public readonly string ChapterIconPrefab;
		public readonly string NodePrefab;
		public readonly bool Invisible;

		public CampaignNodeVisualData(string backgroundPrefab, string chapterIconPrefab, string nodePrefab, bool invisible)
		{
			BackgroundPrefab = backgroundPrefab;
			ChapterIconPrefab = chapterIconPrefab;
			NodePrefab = nodePrefab;
			Invisible = invisible;
		}
	}
}
