/*
 * Abstract source of per-opponent display data, keyed by an integer.
 */
using System.Collections.Generic;
using phoenix.data.events.UI.opponent;

namespace phoenix.data.events
{
	public abstract class StatusData
	{
		public abstract Dictionary<int, OpponentDisplayData> OpponentStatuses { get; }

	}
}
