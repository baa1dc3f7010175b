/*
 * Turns on enabledObjects only when the deck builder's selected mode is listed in ForModes.
 * Outside the deck builder scene, the component destroys itself. The objects are hidden first,
 * then the coroutine waits until the edit scene has a model.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using solnerex.core;
using UnityEngine.SceneManagement;
using phoenix.DeckEditor;
using phoenix.DeckEditor.composition;

namespace phoenix.match.sidedeck
{

	class DeckBuilderElement : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] enabledObjects;

		[SerializeField]
		DeckBuilderConfig.Mode[] ForModes = new DeckBuilderConfig.Mode[0];

		IEnumerator Start()
		{
			if ( SceneManager.GetActiveScene().name != Scenes.DeckBuilder )
			{
				Debug.LogWarning("Removing DeckBuilderElement, not in deckbuilder.", this);
				Destroy(this);
				yield break;
			}

			foreach (var obj in enabledObjects)
			{
				obj.SetActive(false);
			}

			var editScene = Finder.FindOrThrow<DeckEditScene>();

			// Polls once per frame until the model exists.
			while (editScene.Model == null)
            {
                yield return null;
            }

			foreach (var obj in enabledObjects)
			{
				var shouldActivate = ForModes.Contains(editScene.SelectedMode);
				obj.SetActive(shouldActivate);
			}
		}
	}

}
