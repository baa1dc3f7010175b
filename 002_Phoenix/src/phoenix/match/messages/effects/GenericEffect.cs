/*
 * Effect message whose only payload is a string read from key.
 */
using solnerex.core.data.JSON;

namespace phoenix.match.messages.effects
{
	[SolnerexJsonEffect]
	public class GenericEffect : EffectMessage
	{
		[JsonFx.Json.JsonName("key")]
		public string Key;
	}
}
