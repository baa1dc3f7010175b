/*
 * Shows an archetype choice as a list of newly created archetypes and turns a primary press on one
 * of them into a selection. OpenDialog plays the show animation, then builds one archetype per
 * button attribute set and subscribes to global press events. handleClick maps the pressed object
 * back to its archetype, selects that archetype's list index and advances the choice root. The
 * press listener stays attached until a matching archetype is clicked or the renderer is
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.events;
using solnerex.core.input;
using solnerex.core.input.click;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;
using System.Linq;

// This class handles display and selection
public class CustomChoiceRequiredDialogRenderer : AnimatedDialogRenderer
{
	ISingleIntegerChoice choice;

	[NonSerialized]
	public Transform ClickRoot;
    public solnerex.core.layout.itemlist.ItemList ArchetypeSelectionList;
	
    public List<EntityComponent> RevealedEntities = new List<EntityComponent>();
	public List<DataComposition> RevealedArchetypes = new List<DataComposition>();

	void OnDestroy() 
	{
		InputManager manager;
		if (Finder.TryFind(out manager))
		{
			manager.RemoveListener<PressStartedEvent> (this.handleClick);
		}
	}

	public IEnumerator OpenDialog (IArchetypeCustomChoice choice) {
		if (this.gameObject.activeSelf) 
		{
			// If the dialog is opening or open and a reveal event happens, do nothing.
			if (this.DialogState == State.Open || this.DialogState == State.Opening) 
			{
				yield break;
			}
		}
		this.ArchetypeSelectionList.gameObject.SetActive(true);
		yield return CommandUtil.Execute(this.ShowDialog ());
		// Stored only after ShowDialog completes; the press listener is attached in the next call,
		// after this assignment.
		this.choice = choice;
		this.displayEntityChoiceList (choice.Buttons, choice.SourceEntity);
    }

	/// <summary>
	/// Walks from the first hit transform up to its nearest SubscriptionProvider and returns that
	/// data's ArchetypeComponent; returns null for no hit, no transform, or data without one.
	/// </summary>
	ArchetypeComponent getEntityFromHit (InputHit? hit)
	{
		ArchetypeComponent target = null;
		if (hit.HasValue)
		{
			var transform = hit.Value.Transforms.FirstOrDefault();
			if (transform != null)
			{
				var provider = transform.GetComponentInParent<SubscriptionProvider>();
				if (provider != null && provider.Data != null && provider.Data.Has<ArchetypeComponent>())
				{
					target = provider.Data.GetOne<ArchetypeComponent>();
				}
			}
		}
		return target;
	}

	void displayEntityChoiceList(IList<MutableAttributes> messageAttributesList, EntityID sourceEntity)
	{
		this.RevealedEntities.Clear();
		this.RevealedArchetypes.Clear();

		foreach (var listItem in messageAttributesList)
		{
			// Each button gets a new random ID, so every opening creates distinct archetypes, and
			// the list order matches the button order.
			var archetypeId = new ArchetypeID(Guid.NewGuid());
			var component = Finder.FindOrThrow<Archetypes>().Create (archetypeId, listItem);
			this.RevealedArchetypes.Add(component.Composition);
		}

		this.ArchetypeSelectionList.Data.Clear();
		this.ArchetypeSelectionList.SetData (this.RevealedArchetypes);
		// Removing before adding keeps a single subscription when the dialog is reopened while
		// still listening.
		InputManager.Find().RemoveListener<PressStartedEvent>(this.handleClick);
		InputManager.Find().AddListener<PressStartedEvent>(this.handleClick);
	}
	
	void handleClick (PressStartedEvent evt)
	{
		if (ClickUtil.IsPrimaryPress(evt.Press))
		{
			var clickedEntity = this.getEntityFromHit (evt.Press.Down.Hit);
			if (clickedEntity != null)
			{
				// The list index is the value passed to Select, e.g. pressing the third shown
				// archetype selects 2.
				var index = this.RevealedArchetypes.IndexOf(clickedEntity.Composition);
				if (index >= 0)
				{
					// Unsubscribes before selecting so that further presses are ignored once a
					// choice is made.
					InputManager.Find().RemoveListener<PressStartedEvent>(this.handleClick);
					this.choice.Select(index);
					this.choice.Root.Advance();
				}
				else Debug.LogError(string.Format("arch {0} not found as a choice in RevealedArchetypes", clickedEntity.ArchetypeID));
			}
		}
	}
}
