/*
 * Defines a network message event that carries no data and is tagged for JSON.
 */
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix
{
	[SolnerexJsonMessage(false)]
	public class PhoenixDoneWithEntitlements : NetworkMessageEvent
	{
		public PhoenixDoneWithEntitlements() {}
	}
}
