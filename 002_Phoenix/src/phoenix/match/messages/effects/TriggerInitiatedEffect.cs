/*
 * JSON effect message naming the entity whose trigger began and the name of the triggered effect.
 */
using solnerex.core.match;
using JsonFx.Json;

namespace phoenix.match.messages.effects
{
    [solnerex.core.data.JSON.SolnerexJsonEffectAttribute]
	public class TriggerInitiatedEffect : EffectMessage
	{
		[JsonName("entityID")]
		public EntityID EntityID;

		[JsonName("effectName")]
		public string EffectName;
	}
}
