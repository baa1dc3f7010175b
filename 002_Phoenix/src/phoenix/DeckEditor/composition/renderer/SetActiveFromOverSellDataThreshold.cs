/*
 * Shows or hides a set of objects according to whether the sell-all data is over its threshold. It
 * checks each frame but recomputes only on the first pass or when the SellAllDataProvider's
 * version has changed.
 */
using phoenix.commerce;
using phoenix.data.DeckEditor.composition.renderer;
using UnityEngine;
using solnerex.core.ui;

namespace phoenix.DeckEditor.composition.renderer
{
	public class SetActiveFromOverSellDataThreshold : MonoBehaviour
	{
		[SerializeField]
		SellAllDataController sellAllData;

		[SerializeField]
		GameObject[] objectsToSetActive;

		SellAllDataProvider provider;
		ulong providerVersion;

		bool initialized;

		void Start()
		{
			solnerex.core.Finder.FindOrThrow(out provider);
		}

		void Update()
		{
			if (sellAllData != null)
			{
				// initialized forces the first pass even when the provider's version equals the
				// field's default of 0.
				if (!initialized || providerVersion != provider.Version)
				{
					initialized = true;
					providerVersion = provider.Version;

					foreach (GameObject gameObject in objectsToSetActive)
					{
						bool newValue = sellAllData.OverSellThreshold();
						// Compared with activeInHierarchy, so an object under an inactive parent
						// still gets SetActive called.
						if (newValue != gameObject.activeInHierarchy)
						{
							gameObject.SetActive(newValue);
						}
					}
				}
			}
		}
	}
}
