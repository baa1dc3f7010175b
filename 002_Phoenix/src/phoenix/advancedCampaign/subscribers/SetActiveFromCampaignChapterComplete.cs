/*
 * Sets each listed object active when the chapter at chapterIndex is complete and inactive
 * otherwise; with no chapters the completion check is skipped and all go inactive. Null entries
 * log an error and are skipped.
 */
using solnerex.core;
using phoenix.advancedCampaign.data;
using UnityEngine;

namespace phoenix.advancedCampaign.subscribers
{
	public class SetActiveFromCampaignChapterComplete : Subscriber<AdvancedCampaignNodeData>
	{
		[SerializeField]
		[Tooltip("The chapter index of the node to check for completion.")]
		private int chapterIndex;

		[SerializeField]
		[Tooltip("The list of game objects to change active state on.")]
		private GameObject[] gameObjects = new GameObject[0];

		protected override void modelChanged()
		{
			base.modelChanged();

			var isComplete = model.ChapterCount > 0 && model.IsChapterComplete(chapterIndex);

			foreach (var go in gameObjects)
			{
				if (go == null)
				{
					Debug.LogErrorFormat("Missing serialized object on {0} on {1}", GetType().Name, gameObject.name);
				}
				else
				{
					go.SetActive(isComplete);
				}
			}
		}
	}
}
