/*
 * Shows or hides target objects depending on whether the event for the subscribed game mode has
 * ended as Won, Lost or Complete. The state is fetched on model change and polled each frame.
 * Targets are only touched when the result differs from the cached one.
 */
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;

namespace phoenix.data.events.UI
{
	class EnableWithClaimState : Subscriber<GameModeData>
	{
		private GameModeProvider modeProvider;
		private EventState state;
		private bool cachedEnabledState;
		public bool EnabledWithClaim;
		public List<GameObject> Targets;
		protected override void modelChanged()
		{
			base.modelChanged();
			if (Finder.TryFind<GameModeProvider>(out modeProvider))
			{
				state = modeProvider.GetStateForMode(model.Mode);
				updateEnabledState();
			}
		}
		protected override void update()
		{
			base.update();
			if (modeProvider == null)
			{
				return;
			}
			bool enable = state.State == EventState.EventStatus.Won || state.State == EventState.EventStatus.Lost || state.State == EventState.EventStatus.Complete;
			if (enable != cachedEnabledState)
			{
				updateEnabledState();
			}
		}
		private void updateEnabledState()
		{
			if (modeProvider == null)
			{
				return;
			}
			cachedEnabledState = state.State == EventState.EventStatus.Won || state.State == EventState.EventStatus.Lost || state.State == EventState.EventStatus.Complete;
			foreach (GameObject target in Targets)
			{
				if (target == null)
				{
					continue;
				}
				// Targets are active when the ended state equals EnabledWithClaim, so setting it
				// false inverts the rule; null targets are skipped.
				target.SetActive(cachedEnabledState == EnabledWithClaim);
			}
		}
	}
}
