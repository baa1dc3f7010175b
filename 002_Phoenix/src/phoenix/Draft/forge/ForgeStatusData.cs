/*
 * Builds the opponent list shown for a draft or forge event from the user's draft state. The
 * dictionary is cached and rebuilt only when State is replaced by a different object, so views
 * that read it repeatedly do not recreate it each time.
 */
using System.Collections.Generic;
using System.Linq;

using solnerex.core.draft.serialization;

using phoenix.data.draft.messages;
using phoenix.data.events;
using phoenix.data.events.UI.opponent;

namespace phoenix.Draft.forge
{
	public class ForgeStatusData : StatusData
	{
		public DraftUserState State;

		// cached data so we don't constantly recreate this for Views that don't watch values
		private DraftUserState cachedState;
		private Dictionary<int, OpponentDisplayData> cachedOpponentStatuses;

		public override Dictionary<int, OpponentDisplayData> OpponentStatuses
		{
			get
			{
				if(State == null) { return null; }

				// This is a reference comparison, so changing a field on the same State object
				// does not trigger a rebuild.
				if(cachedState == null || cachedState != State)
				{
					cachedState = State;
					if(State is PhoenixUserDraftState)
					{
						var draftState = (PhoenixUserDraftState)State;
						// Keys each opponent by its zero-based position in ModeInfo.Opponents, so
						// the first opponent is 0.
						cachedOpponentStatuses = draftState.ModeInfo.Opponents
							.Select((o, index) => new {o.Status, o.Image, o.Name, o.Round, index, o.Losses})
							.ToDictionary(
								item => item.index,
								item => new OpponentDisplayData(item.Status, item.Name, item.Image, item.Round, item.Losses));
					}
					else if(State is PhoenixUserForgeState)
					{
						var draftState = (PhoenixUserForgeState)State;
						cachedOpponentStatuses = draftState.ModeInfo.Opponents
							.Select((o, index) => new {o.Status, o.Image, o.Name, o.Round, index, o.Losses})
							.ToDictionary(
								item => item.index,
								item => new OpponentDisplayData(item.Status, item.Name, item.Image, item.Round, item.Losses));
					}
				}
				return cachedOpponentStatuses;
			}
		}
	}
}
