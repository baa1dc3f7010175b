/*
 * Switches the tournament prize list between run prizes and leaderboard prizes with an animated
 * page change. A toggle event stores the requested type and raises the HidePage animator flag.
 * When Event_PageHidden is later invoked, the stored type is applied to the list and the flag is
 * cleared. On enable, the display starts on run prizes when the table has any.
 */
using phoenix.tournament.subscribers;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament
{
	public class ToggleTournamentPrizeDisplay : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		private InstantiateTournamentPrizeList prizeCreator;
		[UnityEngine.SerializeField]
		private Animator animator;
		[UnityEngine.SerializeField]
		private Toggle leaderboardToggle;
		[UnityEngine.SerializeField]
		private Toggle runToggle;

		[UnityEngine.SerializeField]
		private Scrollbar scrollBar;

		/// <summary>
		/// Type requested by the last toggle, held until Event_PageHidden applies it.
		/// </summary>
		private InstantiateTournamentPrizeList.PrizeType prizeType;

		private const string paramNamePageHidden = "HidePage";
		private const string paramNameOpen = "Open";
		private const string paramNameIsPaging = "IsPaging";

		void OnEnable()
		{
			if (this.prizeCreator.Data != null && this.prizeCreator.Data.GetOne<TournamentPrizeTableData>().HaveRunPrizes)
			{
				// The type is set before the toggles change. If toggle callbacks then reach
				// Event_ShowRunPrizes, its check against CurrentPrizeType finds nothing to change.
				prizeCreator.SetPrizeType(InstantiateTournamentPrizeList.PrizeType.Run);
				runToggle.isOn = true;
				leaderboardToggle.isOn = false;
			}

			animator.SetTrigger(paramNameOpen);
		}

		public void Event_ShowRunPrizes()
		{
			// Ignores calls made while switching the toggle off, and repeat requests for the type
			// already shown.
			if (runToggle.isOn && prizeCreator.CurrentPrizeType != InstantiateTournamentPrizeList.PrizeType.Run)
			{
				updatePrizeType(InstantiateTournamentPrizeList.PrizeType.Run);
			}
		}

		public void Event_ShowLeaderboardPrizes()
		{
			if (leaderboardToggle.isOn && prizeCreator.CurrentPrizeType != InstantiateTournamentPrizeList.PrizeType.Leaderboard)
			{
				updatePrizeType(InstantiateTournamentPrizeList.PrizeType.Leaderboard);
			}
		}

		public void Event_ControllerPrizeInput(Toggle toggle)
		{
			// Controller input is ignored while the animator's IsPaging flag is true or the target
			// toggle is inactive.
			if (!animator.GetBool(ToggleTournamentPrizeDisplay.paramNameIsPaging) && toggle.isActiveAndEnabled)
			{
				toggle.isOn = true;
			}
		}

		public void Event_ResetScrollbarPos()
		{
			if (this.scrollBar != null)
			{
				// Moves the scrollbar to 1, the end of its 0 to 1 range.
				this.scrollBar.value = 1;
			}
		}

		private void updatePrizeType(InstantiateTournamentPrizeList.PrizeType prizeType)
		{
			this.prizeType = prizeType;

			this.animator.SetBool(paramNamePageHidden, true);
		}

		/// <summary>
		/// Applies the pending type and clears HidePage, which completes the page change that
		/// updatePrizeType started.
		/// </summary>
		public void Event_PageHidden()
		{
			this.prizeCreator.SetPrizeType(this.prizeType);
			this.animator.SetBool(paramNamePageHidden, false);
		}
	}
}
