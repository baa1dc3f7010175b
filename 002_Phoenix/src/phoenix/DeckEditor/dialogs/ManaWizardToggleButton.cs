/*
 * Mirrors the advanced deck builder preference in a Toggle: it reads the stored value on Start and
 * writes the toggle state back when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.preferences;
namespace phoenix.deckEditor.dialogs
{
	public class ManaWizardToggleButton : MonoBehaviour
	{
		public DeckEditScene EditScene;
		private Toggle button;
		private void Awake()
		{
			// Awake caches the Toggle so that Start and clicked can use it.
			button = base.GetComponent<Toggle>();
		}

		private void Start()
		{
			button.isOn = phoenix.preferences.Prefs.Instance.DisableAdvancedDeckBuilder;
		}

		public void clicked()
		{
			phoenix.preferences.Prefs.Instance.DisableAdvancedDeckBuilder.Set(button.isOn);
		}
	}
}
