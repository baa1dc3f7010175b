/*
 * Shows the daily-quest overlay on the landing screen and keeps the quest buttons in step with the
 * quest list. Start is a coroutine. It waits for screen transitions and tip banners to finish. It
 * may then run the free-totem selection. Last, it instantiates one of two overlays if quests or a
 * promo weekly card are available. Update runs every frame and switches between the normal and
 * soft quest selectables. ShowQuest rebuilds the overlay on request. listRenderer is shared by
 * Start and ShowQuest, and Start only creates an overlay when none exists yet.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.tips.behaviours;
using phoenix;
using phoenix.advancedCampaign;
using phoenix.attributes;
using phoenix.command;
using phoenix.dailyQuests;
using phoenix.dailyQuests.weeklyQuests;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.account;
using phoenix.totems.commands;
using phoenix.events.data;

public class LandingQuestDisplayHandler : MonoBehaviour
{
	// game object that controls the rendering of quests
	private GameObject listRenderer;

	[SerializeField]
	private Selectable questSelectable;

	[SerializeField]
	private Selectable questSoftSelectable;

	[SerializeField]
	private TriggeredInstantiator newQuestOverlay;

	[SerializeField]
	private TriggeredInstantiator regularQuestOverlay;

	PhoenixDailyQuests dailyQuests;

	/// <summary>
	/// Runs as a Unity coroutine, and each yield return null waits one frame. dailyQuests is
	/// assigned before the first yield, so Update can already use it.
	/// </summary>
	private IEnumerator Start()
	{
		dailyQuests = Finder.FindOrThrow<PhoenixDailyQuests>();
		// wait for app to finish sequencing
		while (Finder.FindOrThrow<TransitionMutex>().Transitioning)
		{
			yield return null;
		}

		// wait for banners to finish rendering
		while (Finder.FindOrThrow<TipDisplay>().IsDisplaying)
		{
			yield return null;
		}

		//Make sure we don't play the totem ceremony when the user has just come from an intro campaign, and totem is already selected.
		AdvancedCampaignProvider campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
		// A HasContextObject check for "TotemSelectContext" keeps the totem flow from starting
		// twice when totem selection is already under way.
		if (campaignProvider.IntroCampaignsComplete && !hasGottenTotemChoice() && !ContextObjectUtil.HasContextObject("TotemSelectContext"))
		{
			// Yielding on the execution holds this coroutine, so no quest overlay appears while
			// the totem command chain is running.
			yield return CommandUtil.Execute(new SelectFreeTotem().Then<SelectFreeTotem>(previousCommand => previousCommand.PlayerSelectedTotem, new GoToLanding()));
		}

		WeeklyCardProgress weeklyCardProgress = WeeklyCardProvider.Find().GetWeeklyCard();
		// A card counts as available only if it exists, is earnable and is below its cap. For
		// example, Earned 2 with MaxEarn 3 gives true, and Earned 3 with MaxEarn 3 gives false.
		bool promoCardAvailable = weeklyCardProgress != null && weeklyCardProgress.Earnable && weeklyCardProgress.Earned < weeklyCardProgress.MaxEarn;
		if (dailyQuests.DisplayQuests || promoCardAvailable)
		{
			dailyQuests.OnQuestsDisplayed();
			if (listRenderer == null)
			{
				// The first render shows the regular overlay and clears the flag, so later visits
				// get the new-quest overlay.
				if (dailyQuests.FirstRenderOfQuests)
				{
					dailyQuests.FirstRenderOfQuests = false;
					this.listRenderer = this.regularQuestOverlay.Instantiate();
				}
				else
				{
					this.listRenderer = this.newQuestOverlay.Instantiate();
				}
			}
		}
	}

	private void Update()
	{
		if (dailyQuests.All != null)
		{
			// The SetActive calls only happen when the state differs. questSelectable is shown
			// when the list has entries, and questSoftSelectable is shown when it is empty.
			var questsOrCardsAvailable = dailyQuests.All.Count > 0;
			if (questSelectable.gameObject.activeSelf != questsOrCardsAvailable)
			{
				questSelectable.gameObject.SetActive(questsOrCardsAvailable);
			}
			if (questSoftSelectable.gameObject.activeSelf == questsOrCardsAvailable)
			{
				questSoftSelectable.gameObject.SetActive(!questsOrCardsAvailable);
			}
		}
	}

	/// <summary>
	/// Destroys any existing overlay before creating a new one, so at most one regular overlay is
	/// owned through listRenderer.
	/// </summary>
	public void ShowQuest()
	{
		if (listRenderer != null)
		{
			GameObject.Destroy(listRenderer.gameObject);
		}
		listRenderer = this.regularQuestOverlay.Instantiate();
	}

	private bool hasGottenTotemChoice()
	{
		AccountProvider accountProvider = AccountProvider.Find();
		// A missing (null) attribute value counts as false, so the totem choice is treated as not
		// yet made.
		return accountProvider.Account.GetAttribute<bool?>(PhoenixAttributes.PhoenixFreeTotemChoice).Value ?? false;
	}
}
