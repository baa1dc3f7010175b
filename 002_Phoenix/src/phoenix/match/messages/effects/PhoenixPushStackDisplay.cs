/*
 * Effect message with the same key, entity, target and stack effect fields as
 * PhoenixModifyStackDisplay, plus an array of sound effect values read from soundEffects.
 */
using solnerex.core.data.JSON;
using solnerex.core.match;
using phoenix.data.audio;
using phoenix.ids;

namespace phoenix.match.messages.effects
{
	[SolnerexJsonEffect]
	public class PhoenixPushStackDisplay : EffectMessage
	{
		[JsonFx.Json.JsonName("key")]
		public StackID Key;

		[JsonFx.Json.JsonName("entityID")]
		public EntityID EntityID;

		[JsonFx.Json.JsonName("targets")]
		public EntityListTargetResponse[] Targets;

		[JsonFx.Json.JsonName("stackEffects")]
		public AbilityStackEffects[] Effects;

		[JsonFx.Json.JsonName("soundEffects")]
		public AbilitySoundFXValues[] SoundEffects;
	}
}
