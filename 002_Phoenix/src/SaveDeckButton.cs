/*
 * Shows the deck's save button in one of two forms. The legal form appears when the in-progress
 * piles pass validation and contain no unowned cards; otherwise the illegal form appears. Both are
 * hidden once the edit context has completed or the side deck saver is active. The version adds up
 * the collection, in-progress and deck/sideboard versions, so a change to any of them re-evaluates
 * the buttons. `Save` commits the visible name input, locks the buttons, and either runs the save
 * command chain or completes the edit context at once when nothing is unsaved.
 */
using solnerex.core;
using phoenix.command;
using phoenix.data.deckEditor;
using phoenix.DeckEditor;
using phoenix.DeckEditor.commands;
using phoenix.DeckEditor.exitFlow;
using UnityEngine;
using UnityEngine.UI;
using deckeditor.data;
using solnerex.core.commands;

public sealed class SaveDeckButton : VersionedSubscriber<DeckSave>
{
	[SerializeField]
    private Button LegalButton;
	[SerializeField]
    private Button IllegalButton;

	[SerializeField]
	private DeckNameInput DeckName;

	[SerializeField]
	private DeckNameInput deckStatsViewInputName;

	private solnerex.core.collection.Collection collection;
    private DeckEditScene editScene;
	private DeckEditContext deckEditContext;
	private SideDeckSaver sideDeckSaver;
	private DeckAndSideboardCards deckAndSideboard;

	protected override ulong version
    {
        get
        {
            return base.version
                + collection.Version
                + editScene.Model.InProgressVersion
                + deckAndSideboardVersion;
        }
    }

	private ulong deckAndSideboardVersion
	{
		// The deck/sideboard data is optional; without it this part adds nothing to the version.
		get { return deckAndSideboard == null ? 0 : deckAndSideboard.Version; }
	}

	private bool startedSave;

	protected override void start()
	{
		collection = Finder.FindOrThrow<solnerex.core.collection.Collection>();
		editScene = Finder.FindOrThrow<DeckEditScene>();
		deckEditContext = ContextObjectUtil.GetContextObjectByComponent<DeckEditContext>("DeckEditContext");
		sideDeckSaver = Finder.FindOrThrow<SideDeckSaver>();
		deckAndSideboard = editScene.Model.Composition.TryGetOne<DeckAndSideboardCards>();
	}

	protected override void dirtyUpdate()
    {
        // After `Save` starts, `startedSave` stays set, so later updates no longer show or
        // re-enable the buttons.
        if (!startedSave)
        {
            //don't allow the user to spam save
            LegalButton.interactable = true;
            IllegalButton.interactable = true;


			bool buttonActive = !deckEditContext.Completed && !sideDeckSaver.Active;
			setButtonsActive(buttonActive);
		}
    }

    private void setButtonsActive(bool buttonActive)
    {
        if (editScene.Validator.Validate(editScene.Model.InProgressPiles) && !editScene.Model.HasUnownedCards())
        {
            LegalButton.gameObject.SetActive(buttonActive);
            IllegalButton.gameObject.SetActive(false);
        }
        else
        {
            LegalButton.gameObject.SetActive(false);
            IllegalButton.gameObject.SetActive(buttonActive);
        }
    }

	public void Save()
	{
		//make sure that the user hasn't recently made an edit that wasnt commited
		setModelNameFromActiveInput();


		startedSave = true;

        //disable our buttons
        setButtonsActive(false); 

		//check if we even need to save
		if (model.UnsavedChanges)
		{
			// Saves the deck, shows warnings only when the result has a `Validation`, then
			// completes the edit context.
			CommandUtil.Execute(new SaveDeck().Then(save => save.Validation != null, save => new ShowDeckWarnings(save.Validation)).Then(()=>deckEditContext.Complete(true)));
		}
		else
        {
			//close the window right away, we don't need to save if no changes
			deckEditContext.Complete(true);
		}

    }

	/// <summary>
	/// Only one name input is committed: the main one if it is active in the hierarchy, otherwise
	/// the stats-view one.
	/// </summary>
	private void setModelNameFromActiveInput()
	{
		if (DeckName != null && DeckName.gameObject.activeInHierarchy)
		{
			DeckName.UpdateDeckNameFromInput();
		}
		else if (deckStatsViewInputName != null && deckStatsViewInputName.gameObject.activeInHierarchy)
		{
			deckStatsViewInputName.UpdateDeckNameFromInput();
		}

	}
}
