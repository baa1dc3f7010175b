/*
 * The abstract base gives UnityEvents a public entry point that forwards a game mode to
 * subclasses. The toggler switches each serialized object group on only for its own mode and off
 * otherwise. A mode outside the five listed therefore leaves every group inactive.
 */
using phoenix.enums;
using UnityEngine;


namespace phoenix.events
{
	public abstract class HandleGameModeChangedEvent : MonoBehaviour
	{
		public void Event_HandleGameModeChanged(GameModes changedGameMode)
		{
			handleGameModeChange(changedGameMode);
		}

		protected abstract void handleGameModeChange(GameModes changedGameMode);
	}

	public class ToggleObjectsFromGameModeChange : HandleGameModeChangedEvent
	{
		[SerializeField]
		private GameObject[] rankedObjectsToSet, gauntletObjectsToSet, friendChallengeObjectsToSet, campaignObjectsToSet, casualObjectsToSet;

		public ToggleObjectsFromGameModeChange ()
		{
		}
		
		protected override void handleGameModeChange(GameModes changedGameMode)
		{
			// Groups are processed in this order, so an object placed in two groups ends with the
			// state the later group gives it.
			foreach (var item in gauntletObjectsToSet)
			{
				item.SetActive(changedGameMode == GameModes.Gauntlet);
			}

			foreach (var item in rankedObjectsToSet)
			{
				item.SetActive(changedGameMode == GameModes.Ranked);
			}

			foreach (var item in friendChallengeObjectsToSet)
			{
				item.SetActive(changedGameMode == GameModes.Challenge);
			}
			
			foreach (var item in campaignObjectsToSet)
			{
				item.SetActive(changedGameMode == GameModes.Campaign);
			}
			
			foreach (var item in casualObjectsToSet)
			{
				item.SetActive(changedGameMode == GameModes.Casual);
			}
		}
	}
}
