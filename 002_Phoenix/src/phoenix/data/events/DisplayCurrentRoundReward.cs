/*
 * Drives a row of chest animators from the round list's reward states whenever that data changes.
 * Each update resets the animators. It then either shows the current rewards directly or, when the
 * events context asks for a celebration, runs a coroutine that shows the previous round's rewards,
 * waits celebrationDelaySecs and then shows the current ones.
 */
namespace phoenix.data.events
{
using solnerex.core;
using solnerex.core.commands;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Command = solnerex.core.commands.Command;

public sealed class DisplayCurrentRoundReward : VersionedSubscriber<RoundListData>
{
	private const string ANIM_BOOL_BRONZE = "BronzeUpgrade";
	private const string ANIM_BOOL_SILVER = "SilverUpgrade";
	private const string ANIM_BOOL_GOLD = "GoldUpgrade";
	private const string ANIM_BOOL_DIAMOND = "DiamondUpgrade";
	private const string ANIM_BOOL_BONUS = "BonusUpgrade";
	private const string ANIM_TRIGGER_RESET = "reset";
	/// <summary>
	/// Index i plays reward i, and each animator's parent object is shown or hidden by the reward
	/// count.
	/// </summary>
	[SerializeField] private List<Animator> chestAnimators = null;
	[SerializeField] private float celebrationDelaySecs = 3.0f;

	/// <summary>
	/// Forge and Gauntlet both map to the bonus animation bool; any unlisted state throws.
	/// </summary>
	private static string getAnimBoolByChestRewardState(ChestRewardStates chestRewardState)
	{
		switch (chestRewardState)
		{
		case ChestRewardStates.Bronze: return ANIM_BOOL_BRONZE;
		case ChestRewardStates.Silver: return ANIM_BOOL_SILVER;
		case ChestRewardStates.Gold: return ANIM_BOOL_GOLD;
		case ChestRewardStates.Diamond: return ANIM_BOOL_DIAMOND;
		case ChestRewardStates.Forge: return ANIM_BOOL_BONUS;
		case ChestRewardStates.Gauntlet: return ANIM_BOOL_BONUS;
		default: throw new Exception("Unhandled chest reward state: " + chestRewardState);
		}
	}

	protected override void dirtyUpdate()
	{
		// Clearing first stops bools set by an earlier update from lingering.
		clearRewards();
		IList<ChestRewardStates> currentRewards = getCurrentRewards();
		if (currentRewards != null && currentRewards.Count > 0)
		{
			EventStateDisplay ec = ContextObjectUtil.GetContextObjectByComponent<EventStateDisplay>("EventsContext");
			// The coroutine sets PerformEventCelebration back to false at its end, so later
			// updates take the direct branch.
			if (ec != null && ec.PerformEventCelebration)
			{
				StartCoroutine(performEventCelebration(ec));
			}
			else
			{
				setActiveStatesBasedOnRewardsCount(currentRewards.Count);
				createRewards(currentRewards);
			}
		}
	}

	private void clearRewards()
	{
		// Uninitialized animators are skipped; initialized ones get every reward bool cleared and
		// the reset trigger.
		foreach (Animator chestAnimator in chestAnimators)
		{
			if (chestAnimator.isInitialized)
			{
				chestAnimator.SetBool(ANIM_BOOL_BRONZE, false);
				chestAnimator.SetBool(ANIM_BOOL_SILVER, false);
				chestAnimator.SetBool(ANIM_BOOL_GOLD, false);
				chestAnimator.SetBool(ANIM_BOOL_DIAMOND, false);
				chestAnimator.SetBool(ANIM_BOOL_BONUS, false);
				chestAnimator.SetTrigger(ANIM_TRIGGER_RESET);
			}
		}
	}

	private void createRewards(IList<ChestRewardStates> rewards)
	{
		for (int i = 0; i < chestAnimators.Count; ++i)
		{
			Animator anim = chestAnimators[i];
			// Rewards beyond the animator count are ignored, and extra animators keep their
			// cleared state.
			if (i < rewards.Count)
			{
				anim.SetBool(getAnimBoolByChestRewardState(rewards[i]), true);
			}
		}
	}

	private IEnumerator performEventCelebration(EventStateDisplay eventDisplay)
	{
		IList<ChestRewardStates> prevRewards = getPreviousRewards();
		IList<ChestRewardStates> currentRewards = getCurrentRewards();

		setActiveStatesBasedOnRewardsCount(currentRewards.Count);

		// Display old rewards if there are any to display
		if (prevRewards != null)
		{
			createRewards(prevRewards);
			yield return new WaitForSeconds(celebrationDelaySecs);
		}

		createRewards(getCurrentRewards());

		// Set the celebration flag back to false
		eventDisplay.PerformEventCelebration = false;
	}

	/// <summary>
	/// For example, four animators and two rewards activate the parents of slots 0 and 1 and
	/// deactivate slots 2 and 3.
	/// </summary>
	private void setActiveStatesBasedOnRewardsCount(int rewardsCount)
	{
		for (int i = 0; i < chestAnimators.Count; ++i)
		{
			bool activeState = i < rewardsCount;
			Animator anim = chestAnimators[i];
			anim.transform.parent.gameObject.SetActive(activeState);
		}
	}

	private IList<ChestRewardStates> getCurrentRewards()
	{
		return this.model.GetCurrentRewards();
	}

	private IList<ChestRewardStates> getPreviousRewards()
	{
		// The previous rewards are those for one fewer won round; for example, three completed
		// rounds look up the rewards for two.
		int roundsWonCount = this.model.GetCurrentNumCompletedRounds();
		if (roundsWonCount <= 0)
		{
			Debug.LogWarning("getPreviousRewards() has no meaningful answer because currentNumWonRounds is " + roundsWonCount);
			return null;
		}

		return this.model.GetRewardsForNumWonRounds(roundsWonCount - 1);
	}
}
}
