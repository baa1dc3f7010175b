/*
 * Wraps a Unix millisecond timestamp, exposing it as a DateTime and as whole days remaining.
 */
using System;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.campaign;
using phoenix.data.basic;

namespace phoenix.dailyQuests.weeklyQuests
{
	public class DateTimeData : DataComponent
	{
		public DateTimeData(long seasonInMilliSeconds)
		{
			seasonInMillis = seasonInMilliSeconds;
		}

		public DateTime DateTime
		{
			get
			{
				return UnixTimeUtil.DateTimeFromMilliseconds(seasonInMillis);
			}
		}

		public int DaysRemaining
		{
			get
			{
				DateTime dateTime = UnixTimeUtil.DateTimeFromMilliseconds(seasonInMillis);
				double diff = (dateTime - DateTime.Now).TotalDays;
				// Rounds up, so 1.2 days gives 2; past times give zero or less.
				return (int)Math.Ceiling(diff);
			}
		}

		private long seasonInMillis;
	}
}
