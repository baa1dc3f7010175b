/*
 * Binds an `InputField` to the deck name, limited to 30 characters and editable only when the
 * model allows it. Committing the text writes it back to the model. It also flags the deck's save
 * state as unsaved when the name really changes.
 */
using solnerex.core;
using phoenix.DeckEditor.commands;
using phoenix.deckeditor.data;
using UnityEngine;
using UnityEngine.UI;
using deckeditor.data;

[RequireComponent(typeof(InputField))]
public sealed class DeckNameInput : VersionedSubscriber<phoenix.deckeditor.data.DeckName>
{
	[SerializeField]
	private Text placeholderText;

	private InputField input;
	private DeckEditScene scene;

	protected override void start()
    {
        base.start();

        input = GetComponent<InputField>();
		input.characterLimit = 30;
		scene = Finder.FindOrThrow<DeckEditScene>();
		placeholderText.text = L.LT("deckbuilder.unnameddeck.name");
    }

    protected override void dirtyUpdate()
    {
        input.interactable = model.AllowEdit;
        input.text = model.Name;
    }

    public void Event_OnEndEdit()
    {
        UpdateDeckNameFromInput();
    }

	/// <summary>
	/// Unsaved state is read before the name is written, so only an actual name change on a clean
	/// deck sets the flag; an already unsaved deck is left alone.
	/// </summary>
	public void UpdateDeckNameFromInput()
	{
		//gotta check for dirty before we set
		var unsavedChanges = scene.Model.Composition.GetOne<DeckSave>().UnsavedChanges;
		
		if (!unsavedChanges && Model.Name != input.text)
		{
			scene.Model.Composition.GetOne<DeckSave>().UnsavedChanges = true;
		}

		Model.Name = input.text;
	}
}
