/*
 * Rebuilds one pip per life of the current game mode on each round-list change, filling one pip
 * per lost round. Filled pips are buttons that open the loss renderer on that round. lostRounds is
 * cached so the click handlers can index into it later.
 */
namespace phoenix.data.events
{
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.util.instantiation;
using phoenix;
using phoenix.enums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public sealed class RoundLosses : VersionedSubscriber<RoundListData>
{
	[SerializeField] private ChildPrefabInstantiator emptyPipInstantiator = null;
	[SerializeField] private ChildPrefabInstantiator fullPipInstantiator = null;
	[SerializeField] private SubscriptionProvider lossRenderer = null;
	[SerializeField] private bool fillLeftToRight = true;


	private GameModeProvider gameModeProvider = null;
	private List<RoundData> lostRounds;

	protected override void start()
	{
		base.start();

		Finder.TryFind(out gameModeProvider);
	}

	protected override void dirtyUpdate()
	{
		lostRounds = model.Rounds.
			Select((comp)=>comp.GetOne<RoundData>()).
			Where((round) => round.IsLoss).ToList();

		GameModes mode = model.GetOne<GameModeData>().Mode;

		int totalLives = gameModeProvider.GetStateForMode(mode).TotalLives;

		// Old pips are destroyed before rebuilding so that repeated updates don't stack rows.
		GameObjectUtil.DestroyAllChildren(transform);

		for (int i = 0; i < totalLives; ++i)
		{
			// Filled pips sit at the left or right end. For example, 3 lives and 1 loss fill pip 0
			// left-to-right, or pip 2 right-to-left because 2 >= 3 - 1.
			bool lossFilled = fillLeftToRight ? i < lostRounds.Count : i >= totalLives - lostRounds.Count;
			ChildPrefabInstantiator instantiator = lossFilled ? fullPipInstantiator : emptyPipInstantiator;
			GameObject obj = instantiator.Instantiate();

			if (lossFilled)
			{
				Button button = obj.GetComponent<Button>();
				if (button != null)
				{
					// Maps the pip back to a lostRounds index: right-to-left, pip 2 of 3 with one
					// loss gives 2 - (3 - 1) = 0.
					int capturedI = fillLeftToRight ? i : i - (totalLives - lostRounds.Count);
					button.onClick.AddListener(() => onLossButtonPressed(capturedI));
				}
				else
				{
					Debug.LogWarning("Cannot assign a listener to loss button on object " + obj + " because it has no Button component");
				}
			}
		}
	}

	private void onLossButtonPressed(int lossIndex)
	{
		lossRenderer.gameObject.SetActive(true);
		lossRenderer.Data = lostRounds[lossIndex].Composition;
	}
}
}
