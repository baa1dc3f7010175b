using solnerex.core.data.JSON;
using solnerex.core.match;

namespace phoenix.match.messages
{
	/// Both players are done sideboarding; the next game of the match begins.
	[SolnerexJsonMessage(false)]
	public class SideboardingComplete : GameMessage
	{
	}
}
