/*
 * Effect message that names one entity and carries a flag read from the JSON key waitForClick.
 */
using solnerex.core.data.JSON;
using solnerex.core.match;

namespace phoenix.match.messages.effects
{
	[SolnerexJsonEffect]
	public class PresentationEffect : EffectMessage
	{
		[JsonFx.Json.JsonName("entityID")]
		public EntityID EntityID;

		[JsonFx.Json.JsonName("waitForClick")]
		public bool WaitForClick;
	}
}
