using JsonFx.Json;
using solnerex.core.attributes;
using solnerex.core.ids;

namespace phoenix.data.sets
{
	/// One card set of the server's set filters: its id and attributes.
	public class SetFilter
	{
		/// <summary>
		/// Each id becomes a key in SetFiltersProvider's map, where a duplicate id throws.
		/// </summary>
		[JsonName("id")] public WrappedID ID;
		[JsonName("attributes")] public ReadOnlyAttributes Attributes;
	}
}
