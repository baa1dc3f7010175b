/*
 * Keeps one node object for this round, rebuilt on model change or re-enable and destroyed on
 * disable. Its prefab is chosen by the next round's highest reward, is overridden for miniboss and
 * boss rounds, and receives this round's composition.
 */
using solnerex.core.data.composition;
using solnerex.core.util;
using phoenix.enums;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.data.events
{
public class RoundNodeInstantiator : Subscriber<RoundData>
{
	[SerializeField] private List<SubscriptionProvider> nodePrefabs = null;
	[SerializeField] private SubscriptionProvider minibossPrefab = null;
	[SerializeField] private SubscriptionProvider bossPrefab = null;

	private GameObject node = null;

	protected override void onEnable()
	{
		if (model != null)
		{
			createNode();
		}
	}

	protected override void modelChanged()
	{
		base.modelChanged();
		createNode();
	}

	private void createNode()
	{
		if (node != null)
		{
			Destroy(node);
		}

		// Create this round's node's appropriate prefab
		var selected = nodePrefabs[0];
		var rewards = getNextRound().Rewards;
		if (rewards.Count > 0)
		{
			// Rewards are cast to int and the largest picks the prefab index; for example, values
			// 1 and 3 select nodePrefabs[3].
			selected = nodePrefabs[rewards.Select((x) => (int)x).Max()];
		}

		if (model.IsMiniBossRound)
		{
			selected = minibossPrefab;
		}
		else if (model.IsBossRound)
		{
			selected = bossPrefab;
		}

		var instance = GameObjectUtil.Instantiate(selected, transform);
		instance.Data = model.Composition;

		node = instance.gameObject;
	}

	protected override void onDisable()
	{
		if (node != null)
		{
			Destroy(node);
		}
	}

	private RoundData getNextRound()
	{
		// GetComponentsInParent lists providers from this object upward; Skip(1) drops the nearest
		// and uses the next one, whose data holds the round list.
		SubscriptionProvider highestRound = GetComponentsInParent<SubscriptionProvider>().Skip(1).First();
		var list = highestRound.Data.GetOne<RoundListData>();

		// Find this tier's round data
		RoundData nextRoundInTier = null;
		foreach (DataComposition roundComp in list.Rounds)
		{
			// If no round is numbered one past this one, the loop ends holding the last round in
			// the list.
			nextRoundInTier = roundComp.GetOne<RoundData>();
			if (nextRoundInTier.RoundNumber == model.RoundNumber + 1)
			{
				break;
			}
		}
		if (nextRoundInTier == null)
		{
			nextRoundInTier = list.Rounds.Last().GetOne<RoundData>();
		}

		return nextRoundInTier;
	}
}
}
