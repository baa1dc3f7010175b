/*
 * Effect message carrying only a StackID, read from the JSON key stackID.
 */
using solnerex.core.data.JSON;
using phoenix.ids;

namespace phoenix.match.messages.effects
{
	[SolnerexJsonEffect]
	public class ResolutionEffect : EffectMessage
	{
		[JsonFx.Json.JsonName("stackID")]
		public StackID StackID;
	}
}
