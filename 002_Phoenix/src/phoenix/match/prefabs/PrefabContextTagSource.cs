/*
 * Holds prefab tags for IPrefabContextTagSource; the sequence is stored as passed, so later
 * changes to it show through.
 */
using System.Collections.Generic;
using solnerex.core.prefabs;

namespace phoenix.match.prefabs
{
	public class PrefabContextTagSource : IPrefabContextTagSource
	{
		public PrefabContextTagSource(IEnumerable<string> prefabTags)
		{
			PrefabTags = prefabTags;
		}

		public IEnumerable<string> PrefabTags { get; private set; }
	}
}
