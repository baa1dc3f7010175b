using UnityEngine;
using UnityEngine.UI;

namespace phoenix.deckEditor
{
	/// <summary>
	/// Disables the UI element when the number of decks the player has is equal or above the max deck allotment.
	/// </summary>
	[RequireComponent(typeof(Selectable))]
	public class DisableAtMaxDecks : MonoBehaviour
	{
		private DeckListModel deckListModel;
		private Selectable selectable;

		private void Awake()
		{
			deckListModel = GetComponentInParent<DeckListModel>();
			selectable = GetComponent<Selectable>();
		}

		private void Update()
		{
			// Strictly below the limit, so at exactly MaxDeckListCount decks the element is
			// already disabled.
			bool newInteractable = deckListModel.AllDecks.Count < deckbuilder.DeckConstants.Default.MaxDeckListCount;
			// Assign only on change rather than every frame.
			if (selectable.interactable != newInteractable)
			{
				selectable.interactable = newInteractable;
			}
		}
	}
}
