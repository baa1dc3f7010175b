/*
 * Empty JSON message type marked with SolnerexJsonMessage(false); it carries no fields.
 */
using solnerex.core.data.JSON;

namespace phoenix.dailyQuests
{
	[SolnerexJsonMessage(false)]
	public class GetRerollTime
	{
	}
}
