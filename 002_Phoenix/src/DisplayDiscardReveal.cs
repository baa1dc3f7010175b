/*
 * Lets a single primary click on a discard pile either dismiss an open suppressible reveal or show
 * the pile's children in the discard dialog, depending on what DialogSelectionResponder allows.
 * The click listener added in Awake is removed in onDestroy.
 */
using System;
using solnerex.core;
using solnerex.core.events;
using solnerex.core.input;
using UnityEngine;
using System.Linq;
using solnerex.core.match;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.input.click;
using phoenix;
using phoenix.match.data;

public class DisplayDiscardReveal : Subscriber<EntityComponent>
{
	[SerializeField] string titleLocString = "prompt.header.default";
	DialogSelectionResponder responder;
	RevealDialogInstantiator revealInstantiator;

	void Awake()
	{
		transform.AddListener<ClickedEvent>(this.ClickedEventUp);
		this.responder = Finder.FindOrThrow<DialogSelectionResponder>();
		revealInstantiator = Finder.FindOrThrow<RevealDialogInstantiator>();
	}

	protected override void onDestroy()
	{
		transform.RemoveListener<ClickedEvent>(this.ClickedEventUp);
	}

	void ClickedEventUp(ClickedEvent evt)
	{
		// Consecutive == 1 skips the later clicks of a double click.
		if(ClickUtil.IsPrimaryPress(evt) && evt.Consecutive == 1)
			ClickedUp();
	}
	
	public void ClickedUp()
	{
		if (this.responder.CanSuppress)
		{
			this.responder.Event_SuppressDialog();
			this.revealInstantiator.CloseDialog();
		}
		else if (this.responder.CanDisplayOverride)
		{
			this.displayChildEntities();
		}
	}

	void displayChildEntities()
	{
		// Children are cloned and reversed so the dialog lists them from last to first; an empty
		// pile opens nothing.
		var children = model.Children.Select(x => x.Composition.Clone().GetOne<EntityComponent>()).Reverse().ToList();
		if (children.Count > 0)
		{
			var locString = new LocalizableText (titleLocString);
			var revealData = new DataComposition(new RevealPromptData (locString, model.Children.Count));
			revealInstantiator.OpenDiscardDialog(children, revealData);
		}
	}
}
