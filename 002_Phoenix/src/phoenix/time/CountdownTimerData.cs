/*
 * Holds a fixed target instant and reports the non-negative time left until it. Time is taken from
 * the session's server clock, or from the local clock when local time is requested or no session
 * is set. The TimeSpan constructor fixes the target as now plus the span.
 */
using System;
using solnerex.core;
using solnerex.core.wargServer;
using solnerex.core.data.composition;
using solnerex.core.session;

namespace phoenix.time
{
	public class CountdownTimerData : DataComponent
	{
		private readonly WargTime targetTime;

		private readonly bool useLocalTime;

		private SessionProvider session;

		public TimeSpan TimeRemaining
		{
			get
			{
				TimeSpan timeSpan = this.targetTime - this.currentTime();
				// Past the target the difference is negative and is clamped, e.g. target 10:00 and
				// now 10:05 gives TimeSpan.Zero.
				return (!(timeSpan > TimeSpan.Zero)) ? TimeSpan.Zero : timeSpan;
			}
		}

		public CountdownTimerData(long targetMillis, bool useLocalTime = false) : this(WargTime.FromMilliseconds(targetMillis), useLocalTime)
		{
		}

		public CountdownTimerData(TimeSpan timeSpan, bool useLocalTime = false)
		{
			if (!useLocalTime)
			{
				// Server time needs a SessionProvider, so construction throws when none can be
				// found.
				Finder.FindOrThrow<SessionProvider>(out this.session);
			}
			this.useLocalTime = useLocalTime;
			this.targetTime = this.currentTime() + timeSpan;
		}

		public CountdownTimerData(WargTime targetTime, bool useLocalTime = false)
		{
			if (!useLocalTime)
			{
				Finder.FindOrThrow<SessionProvider>(out this.session);
			}
			this.useLocalTime = useLocalTime;
			this.targetTime = targetTime;
		}

		private WargTime currentTime()
		{
			return (!this.useLocalTime && this.session.Session != null) ? this.session.Session.ServerTimeNow() : WargTime.FromMilliseconds(UnixTimeUtil.ToUnixTimeMilliseconds(DateTime.Now));
		}

		public override string ToString()
		{
			return base.ToString() + " : " + TimeSpanExtensions.ToString(this.TimeRemaining, "h:m:s:");
		}
	}
}
