/*
 * Turns on one pip object per chapter: pip i is active when i is below the model's chapter count,
 * so 3 chapters and 5 pips light the first three; with no model all are off, and null entries log
 * an error.
 */
using UnityEngine;
using phoenix.advancedCampaign.data;
using solnerex.core;

namespace phoenix.advancedCampaign.subscribers
{
    public class CampaignChapterPipCountRenderer : Subscriber<AdvancedCampaignNodeData>
    {
        [SerializeField]
        [Tooltip("The list of campaign chapter pips which should be modified by the data.")]
        private GameObject[] campaignChapterPips = new GameObject[0];

		protected override void modelChanged()
		{
			base.modelChanged();

			for (var i = 0; i < campaignChapterPips.Length; ++i)
			{
				var pips = campaignChapterPips[i];

				if (pips == null)
				{
					Debug.LogErrorFormat("Missing serialized object on {0} on object {1}", GetType().Name, gameObject.name);
				}
				else
				{
					pips.SetActive(model != null && i < model.ChapterCount);
				}
			}
		}
	}
}
