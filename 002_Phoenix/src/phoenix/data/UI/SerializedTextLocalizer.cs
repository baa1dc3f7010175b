/*
 * Sets a Text label to inspector-supplied text for the saved locale. It polls each frame and
 * updates only when the locale changes.
 */
using phoenix.preferences;
using static TextLocalization;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace phoenix.data.UI
{
	[RequireComponent(typeof(Text))]
	public sealed class SerializedTextLocalizer : MonoBehaviour
	{
		[System.Serializable]
		struct LocPair
		{
			public TextLocalization.Locale Locale;
			public string LocaleText;
		}

		[SerializeField]
		List<LocPair> localePairs;

		Text label;
		TextLocalization.Locale? currentLocale;

		private void Awake()
		{
			label = GetComponent<Text>();
			// Cleared in Awake, so the label stays empty if no pair matches the locale.
			label.text = string.Empty;
		}

		private void Update()
		{
			if (currentLocale != Prefs.Instance.SavedLocale || currentLocale == null)
			{
				currentLocale = Prefs.Instance.SavedLocale;
				for (int i = 0; i < localePairs.Count; i++)
				{
					// If several pairs share a locale, the last one wins.
					if (localePairs[i].Locale == currentLocale)
					{
						label.text = localePairs[i].LocaleText;
					}
				}		
			}	
		}
	}
}
