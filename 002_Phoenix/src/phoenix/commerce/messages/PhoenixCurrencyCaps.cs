/*
 * Network event that maps string keys to caps, where each cap holds a limit and a warning
 * threshold, both 64-bit values.
 */
using System;
using System.Collections.Generic;
using solnerex.core.data.JSON;
using JsonName = JsonFx.Json.JsonNameAttribute;

namespace phoenix.commerce.messages
{
	[SolnerexJsonMessage(false)]
	public class PhoenixCurrencyCaps : NetworkMessageEvent
	{
		[JsonName("capsMap")]
		public Dictionary<string, Cap> capsMap = default(Dictionary<string, Cap>);
		
		[Serializable]
		public class Cap
		{
			[JsonName("cap")]
			public long cap;

			[JsonName("warningThreshold")]
			public long warningThreshold;
		}
	}
}
