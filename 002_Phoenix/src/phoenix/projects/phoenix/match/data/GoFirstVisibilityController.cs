using System.Collections;
using phoenix.data;
using UnityEngine;
using solnerex.core.account;
using solnerex.core.ids;
using phoenix.enums;

namespace phoenix.projects.phoenix.match.data
{
	internal class GoFirstVisibilityController : MonoBehaviour
	{
		public GameObject Label;
		public Player Player;
	 
		private IEnumerator Start()
		{
			AnimationMatchData match = AnimationMatchData.Find();
			// Hidden until the active player is known.
			Label.SetActive(false);
	 
			// Wait for our match data to load in
			while (match.ActivePlayer == null)
				yield return null;
	 
			// Set once only. Later changes of the active player are not reflected.
			setLabel();
		}
	 
		private void setLabel()
		{
			AnimationMatchData match = AnimationMatchData.Find();
			CurrentMatch currentMatch = CurrentMatch.Find();
			
			// Show this button if the current player's id matches this button's player id
			bool shouldBeVisible = match.ActivePlayer == currentMatch.Player1AccountID && Player == Player.Player1
			                       || match.ActivePlayer == currentMatch.Player2AccountID &&
			                       Player == Player.Player2;
			// Shown only when the active account belongs to this label's slot: Player1 with
			// Player1AccountID, or Player2 with Player2AccountID.
			Label.SetActive(shouldBeVisible);
		}
	}
}
