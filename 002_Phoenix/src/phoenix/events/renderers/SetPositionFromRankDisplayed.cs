/*
 * Moves the target transform to a fixed local position once the displayed league is neither
 * InPlacement nor Unranked. Nothing moves it back on later changes, and a null model is ignored.
 */
using phoenix.data.league;
using phoenix.subscription;
using UnityEngine;
using phoenix.enums;

namespace phoenix.events.renderers
{
	public class SetPositionFromRankDisplayed : Subscriber<LeagueStatusData>
	{

		[SerializeField]
		private Transform objectToPosition;

		[SerializeField]
		private Vector3 positionToMoveTo = Vector3.zero;

		public SetPositionFromRankDisplayed ()
		{
		}

		protected override void modelChanged ()
		{
			base.modelChanged ();
			if( model != null )
			{
				var league = model.Tier.League;

				var shouldMoveTo = league != League.InPlacement && league != League.Unranked;
				if (shouldMoveTo)
				{
					objectToPosition.localPosition = positionToMoveTo;
				}
			}
		}
	}
}
