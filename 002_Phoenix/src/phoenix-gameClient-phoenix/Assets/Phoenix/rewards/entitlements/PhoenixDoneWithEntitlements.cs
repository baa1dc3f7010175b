using JsonFx.Json;
using core.data.JSON;

namespace phoenix
{
	[SolnerexJsonMessage(false)]
	public class PhoenixDoneWithEntitlements : NetworkMessageEvent
	{
		public PhoenixDoneWithEntitlements() {}
	}
}
