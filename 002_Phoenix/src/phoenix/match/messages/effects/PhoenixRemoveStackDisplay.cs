/*
 * Effect message that names a stack entry by StackID; the JSON key fizzle maps to EffectFizzled.
 */
using solnerex.core.data.JSON;
using phoenix.ids;

namespace phoenix.match.messages.effects
{
	[SolnerexJsonEffect]
	public class PhoenixRemoveStackDisplay : EffectMessage
	{
		[JsonFx.Json.JsonName("key")]
		public StackID Key;

		[JsonFx.Json.JsonName("fizzle")]
		public bool EffectFizzled;
	}
}
