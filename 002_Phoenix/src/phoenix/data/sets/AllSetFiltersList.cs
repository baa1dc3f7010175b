using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix.data.sets
{
	/// The server's answer to GetSetFilters: every card set.
	[SolnerexJsonMessage(isClientOnly: false)]
	public class AllSetFiltersList : NetworkMessageEvent
	{
		/// <summary>
		/// SetFiltersProvider sorts this list in place by sort order before using it.
		/// </summary>
		[JsonName("filterData")] public List<SetFilter> FilterData;
	}
}
