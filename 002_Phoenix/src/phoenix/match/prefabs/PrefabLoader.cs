/*
 * Supplies the generic prefab loader with a PrefabLookup assigned in the inspector.
 */
using UnityEngine;

namespace phoenix.match.prefabs
{
	public class PrefabLoader: solnerex.core.prefabs.PrefabLoader<PrefabLookup, MetaData, PrefabMetadata>
	{
		[SerializeField]
		private PrefabLookup prefabLookup;

		protected override PrefabLookup lookup
		{
			get { return prefabLookup; }
		}
	}
}
