/*
 * Holds the deck builder config and unsaved-changes flag that EditDeck hands over and the editing
 * scene reads.
 */
using UnityEngine;
using phoenix.DeckEditor.composition;

public class EditDeckProvider : MonoBehaviour
{
	public DeckBuilderConfig Config
	{
		get;
		set;
	}

	public bool UnsavedChanges;
}
