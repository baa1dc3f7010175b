/*
 * Data component that turns a time given in seconds into a WargTime.
 */
using solnerex.core.data.composition;
using solnerex.core.wargServer;

namespace phoenix.leaderboards.composition
{
	public class LastPlayedTimeData : DataComponent
    {
		long seasonInMillis;

		public LastPlayedTimeData(int seasonInSeconds)
		{
			// Multiplying by the long 1000L makes the product a long, so large second counts do
			// not overflow int.
			seasonInMillis = seasonInSeconds * 1000L;
		}

		public WargTime LastPlayedDate
		{
			get
			{
				return WargTime.FromMilliseconds(seasonInMillis);
			}
		}
    }
}
