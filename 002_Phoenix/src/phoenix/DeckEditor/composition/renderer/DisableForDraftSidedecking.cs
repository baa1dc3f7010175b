/*
 * Every frame, checks the edit scene's DraftSidedeck flag and deactivates its own GameObject once
 * the flag is set.
 */
using UnityEngine;

namespace phoenix.DeckEditor.composition.renderer
{
	class DisableForDraftSidedecking : MonoBehaviour
	{
		DeckEditScene editScene;
		void Start()
		{
			editScene = solnerex.core.Finder.FindOrThrow<DeckEditScene>();
		}

		void Update()
		{
			if(editScene.DraftSidedeck)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
