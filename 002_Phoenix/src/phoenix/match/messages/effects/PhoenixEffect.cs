using solnerex.core.data.JSON;
using solnerex.core.match;
using System;

namespace phoenix.match.messages.effects
{
	[SolnerexJsonEffect]
	public class PhoenixEffect : EffectMessage
	{
		[JsonFx.Json.JsonName("source")]
		public EntityID Source;

		[JsonFx.Json.JsonName("target")]
		public EntityID Target;

		/// <summary>
		/// A valid <see cref="Enum"/> <see cref="string"/> representing the SubEffect that should occur.
		/// </summary>
		[JsonFx.Json.JsonName("effect")]
		public string Effect;
	}
}
