/*
 * Each time the data changes, shows the GameObjects configured for the model's current chapter and
 * hides all others.
 */
using phoenix.campaign;
using phoenix.campaign.data;
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.data.providers;
using UnityEngine;


namespace phoenix.dailyQuests
{
	internal class CampaignQuestRenderer : Subscriber<CampaignQuestData>
	{
		[Serializable]
		private class Chapter
		{
			/// <summary>
			/// Several entries may share a chapter; every matching one is shown.
			/// </summary>
			public NodeChapter.Chapters ForChapter;
			public GameObject GameObject;
		}

		[SerializeField] private List<Chapter> chapterRenderers = new List<Chapter>();

		protected override void modelChanged()
		{
			base.modelChanged();

			updateView();
		}

		private void updateView()
		{
			chapterRenderers.ForEach(chapter => chapter.GameObject.SetActive(chapter.ForChapter == Model.CurrentChapter));
		}
	}
}
