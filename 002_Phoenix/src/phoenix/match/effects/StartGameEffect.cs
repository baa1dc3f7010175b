using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.match.effects
{
	/// <summary>
	/// Effect message sent when a game of the match starts
	/// </summary>
	[SolnerexJsonEffect]
	public class StartGameEffect : EffectMessage
	{
		/// <summary>
		/// Serialized under the JSON key "num".
		/// </summary>
		[JsonName( "num" )]
		public int num;
	}
}
