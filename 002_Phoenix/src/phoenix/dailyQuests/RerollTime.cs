using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.dailyQuests
{
	/// The server's answer to GetRerollTime: whether the player may reroll a daily quest now.
	[SolnerexJsonMessage(false)]
	public class RerollTime : NetworkMessageEvent
	{
		/// <summary>
		/// CanReroll reads this; false means no reroll now.
		/// </summary>
		[JsonName("available")]
		public bool Available;
	}
}
