/*
 * JSON effect message telling whether the mulligan is skipped and which player entity it concerns.
 */
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.match.messages.effects
{
	[solnerex.core.data.JSON.SolnerexJsonEffectAttribute]
	public class MulliganEffect : EffectMessage
	{
		[JsonName("skipMulligan")] public bool SkipMulligan;

		[JsonName("entityID")] public EntityID PlayerEntityId;
	}
}
