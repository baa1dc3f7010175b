/*
 * Effect message carrying one float read from the JSON key delayMagnitude.
 */
using solnerex.core.data.JSON;

namespace phoenix.match.messages.effects
{
	[SolnerexJsonEffect]
	public class AIDelayEffect : EffectMessage
	{
		[JsonFx.Json.JsonName("delayMagnitude")]
		public float DelayMagnitude;
	}
}
