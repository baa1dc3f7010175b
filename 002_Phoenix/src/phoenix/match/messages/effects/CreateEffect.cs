/*
 * Effect message that names two entities, a source and a created card, by their JSON keys.
 */
using solnerex.core.data.JSON;
using solnerex.core.match;

namespace phoenix.match.messages.effects
{
	[SolnerexJsonEffect]
	public class CreateEffect : EffectMessage
	{
		[JsonFx.Json.JsonName("source")]
		public EntityID Source;

		[JsonFx.Json.JsonName("createdCard")]
		public EntityID CreatedCard;
	}
}
