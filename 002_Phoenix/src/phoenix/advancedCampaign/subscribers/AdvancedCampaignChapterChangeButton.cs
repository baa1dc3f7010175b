/*
 * Moves the selected chapter forward or back, per its mode, to the nearest chapter holding a valid
 * selectable node. The model is the selected chapter index and also carries the campaign's
 * AdvancedCampaignNodeData and a SelectedData for the chosen node. dirtyUpdate shows the button
 * unless the selection sits at the edge, and makes it interactable only when such a chapter
 * exists. ChangeChapter either starts the found node at once, as a cinematic or a game, or selects
 * its chapter and node.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.campaign;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.advancedCampaign.subscribers
{
	public class AdvancedCampaignChapterChangeButton : VersionedSubscriber<SelectedData<int>>
	{
		public enum Mode
		{
			Increment,
			Decrement
		}

		[SerializeField]
		[Tooltip("The game object that should be enabled or disabled based on whether it is possible to change the chapter.")]
		private GameObject buttonObject;

		[SerializeField]
		[Tooltip("Whether this button increments or decrements the selected chapter.")]
		private Mode mode;

		public void ChangeChapter()
		{
			if (model == null)
			{
				return;
			}

			int newSelectedChapter;

			DataComposition newSelectedNodeData;

			if (getNewSelectedChapterAndNode(out newSelectedChapter, out newSelectedNodeData))
			{
				var context = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");

				var newSelectedNodePlayData = newSelectedNodeData.GetOne<CampaignNodePlayData>();

				// A node flagged PlayImmediately that is still Available is started straight away
				// instead of selected: as a cinematic when it names a movie, otherwise as a game.
				if (newSelectedNodePlayData.PlayImmediately && newSelectedNodeData.GetOne<NodeData>().Status == OpponentStatus.Available)
				{
					if (!string.IsNullOrEmpty(newSelectedNodePlayData.MovieToPlay))
					{
						CommandUtil.Execute(new PlayAdvancedCampaignCinematic(context.CampaignID, newSelectedNodeData));
					}
					else
					{
						CommandUtil.Execute(new PlayAdvancedCampaignGame(newSelectedNodeData));
					}
				}
				else
				{
					// Clearing WonMatch keeps later readers of the context, such as the node audio
					// component's start delay, from treating this change as a return from a won
					// match.
					context.WonMatch = false;
					
					setSelectedChapterAndNodeData(newSelectedChapter, newSelectedNodeData);
				}
			}
		}

		protected override void dirtyUpdate()
		{
			if (buttonObject == null)
			{
				Debug.LogErrorFormat("Missing serialized object on {0} on object {1}", GetType().Name, gameObject.name);
				return;
			}
			
			if (model == null)
			{
				buttonObject.SetActive(false);
				return;
			}
			
			// Visibility and interactability differ: the button can show yet be disabled when
			// every chapter in its direction lacks a selectable node.
			buttonObject.SetActive(buttonIsVisible());

			int newSelectedChapter;

			DataComposition newSelectedNodeData;

			buttonObject.GetComponent<Button>().interactable = getNewSelectedChapterAndNode(out newSelectedChapter, out newSelectedNodeData);
		}

		private bool buttonIsVisible()
		{
			var campaignData = model.GetOne<AdvancedCampaignNodeData>();

			// if the mode is Increment, then the button is visible so long as the selected index is not the last visible chapter
			// if the mode is Decrement, then the button is visible so long as the selected index is not 0.
			
			return mode == Mode.Increment 
				? model.Selected != campaignData.GetLastVisibleChapterIndex() 
				: model.Selected != 0;
		}

		/// <summary>
		/// Scans outward from the neighbouring chapter and returns what the first successful
		/// ChapterHasValidSelectableNode check wrote. Example: selected 1, ChapterCount 4,
		/// Increment, chapter 2 fails and chapter 3 passes, so chapter 3's result is returned.
		/// </summary>
		private bool getNewSelectedChapterAndNode(out int newSelectedChapter, out DataComposition newSelectedNodeData)
		{
			var campaignData = model.GetOne<AdvancedCampaignNodeData>();

			// Get the valid node index based on the current mode
			if (mode == Mode.Increment)
			{
				for (var chapter = model.Selected + 1; chapter < campaignData.ChapterCount; chapter++)
				{
					if (campaignData.ChapterHasValidSelectableNode(chapter, true, out newSelectedChapter, out newSelectedNodeData))
					{
						return true;
					}
				}
			}
			else
			{
				for (var chapter = model.Selected - 1; chapter >= 0; chapter--)
				{
					if (campaignData.ChapterHasValidSelectableNode(chapter, true, out newSelectedChapter, out newSelectedNodeData))
					{
						return true;
					}
				}
			}

			// -1 and null only fill the out parameters on failure; both callers test the return
			// value before using them.
			newSelectedChapter = -1;
			newSelectedNodeData = null;

			return false;
		}

		private void setSelectedChapterAndNodeData(int newSelectedChapter, DataComposition newSelectedNodeData)
		{
			// The chapter index is written first, then the node selection held in the same model's
			// SelectedData.
			model.Selected = newSelectedChapter;
			model.GetOne<SelectedData>().Selected = newSelectedNodeData;
		}
	}
}
