/*
 * Renders revealed entities as a paged list with an optional close button and per-entity counts
 * for detailed choices. OpenDialog stores the full set, plays the show animation, optionally
 * collapses look-alike cards and shows the first page. IncrementList and DecrementList move a
 * window of indexChangeAmount items over the collapsed cards. Cancelled backs the selection out of
 * as many cancelable choices as it can and closes the dialog when it reaches the offer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.data.Cards;
using phoenix.localization;
using phoenix.match.selection.input;
using UnityEngine;
using UnityEngine.UI;

public class RevealDialogRenderer : AnimatedDialogRenderer
{
	public Button CloseButton;
	public Text NoResultsFoundText;
	public solnerex.core.layout.itemlist.ItemList RevealedEntitiesList;
	public Transform CardCountParent;
	Selection selection;

	readonly List<EntityComponent> cards = new List<EntityComponent>();
	readonly List<EntityComponent> allEntities = new List<EntityComponent>();
	public int startingIndex = 0;
	public int indexChangeAmount = 4;

	phoenix.match.selection.StackCountDisplay _countDisplay;

	phoenix.match.selection.StackCountDisplay countDisplay
	{
		get
		{
			// Caches the lookup only when it finds something; a null result is looked up again on
			// the next access.
			return this._countDisplay ?? (this._countDisplay = Finder.TryFind<phoenix.match.selection.StackCountDisplay>());
		}
	}

	phoenix.match.MatchQueues _selectionTimeline;

	phoenix.match.MatchQueues selectionTimeline
	{
		get
		{
			return this._selectionTimeline ?? (this._selectionTimeline = Finder.TryFind<phoenix.match.MatchQueues>());
		}
	}

	// the number of visible entities
	public int ItemCount 
	{
		get 
		{
			return this.cards.Count;
		}
	}

	// the total number of entities, when scrolling is applied there may be items that are hidden
	public int AllItemsCount 
	{
		get 
		{
			return this.allEntities.Count;
		}
	}

	/// <summary>
	/// Cancels if possible, closes the dialog otherwise
	/// </summary>
	public void Cancelled()
	{
		var currentChoice = selection.CurrentChoice;
		if(currentChoice == null)
		{
			Finder.FindOrThrow<RevealDialogInstantiator>().CloseDialog();
			return;
		}
		
		// Entered when the choice can be cancelled or cannot be advanced; otherwise an
		// advanceable, non-cancelable choice is advanced below.
		if(currentChoice.MayCancel || !currentChoice.MayAdvance)
		{
			var shouldCloseReveal = false;
			var matchInput = Finder.FindOrThrow<PlaymatInput>();
			// Nothing is cancelled or closed while playmat input is busy.
			if(matchInput.IsIdle)
			{
				// Cancels nested choices one at a time until the offer itself is current or a
				// choice refuses to cancel.
				while (this.selection.CurrentChoice != this.selection.CurrentOffer && this.selection.CurrentChoice.MayCancel)
				{
					this.selection.CurrentOffer.Cancel ();
				}

				// Closes only if the selection ended up empty or on a cancelable offer; a choice
				// that stopped the loop keeps the dialog open.
				if (this.selection.CurrentChoice == null || (this.selection.CurrentChoice == this.selection.CurrentOffer && this.selection.CurrentChoice.MayCancel))
				{
					shouldCloseReveal = true;
				}
			}
			
			if (shouldCloseReveal)
			{
				Finder.FindOrThrow<RevealDialogInstantiator>().CloseDialog();
			}
		}
		//this can happen if your just supressing a custom dialog - advanceble but unable to cancel
		else if (this.selection.CurrentChoice.MayAdvance)
		{
			this.selection.CurrentOffer.Advance();
		}
	}

	void Awake() 
	{
		Finder.TryFind(out selection);
	}

	public IEnumerator OpenDialog(IEnumerable<EntityComponent> entitiesToReveal, bool showCloseButton, bool collapse)
	{
		if (this.gameObject.activeSelf)
		{
			// If the dialog is opening or open and a reveal event happens, do nothing.
			if (this.DialogState == State.Open || this.DialogState == State.Opening)
			{
				yield break;
			}
		}
		allEntities.Clear ();
		allEntities.AddRange (entitiesToReveal);

		RevealedEntitiesList.Data.Clear ();
		var hasResults = allEntities.Count > 0;
		NoResultsFoundText.gameObject.SetActive(!hasResults);
		startingIndex = 0;
		// Waits for the show animation before configuring the close button and filling the list.
		yield return CommandUtil.Execute(this.ShowDialog());

		CloseButton.enabled = showCloseButton;
		CloseButton.gameObject.SetActive(showCloseButton);

		if (!hasResults)
		{
			var text = CloseButton.GetComponentInChildren<Text>();
			if (text != null)
			{
				text.text = L.LT("actionButton.okay");
			}
		}
		
		if (this.CardCountParent != null)
		{
			this.countDisplay.SetParent (this.CardCountParent);
		}
		collapseEntities(entitiesToReveal, collapse);
		UpdateRevealedEntitiesList();

		// Keeps the coroutine running until the dialog closes, so a caller yielding on it waits
		// for the close.
		while(this.DialogState != State.Closed)
		{
			yield return null;
		}
	}

	void collapseEntities (IEnumerable<EntityComponent> newCards, bool collapse)
	{
		this.cards.Clear ();
		if (collapse)
		{
			cards.AddRange (
				newCards.GroupBy(
					card => {
						// Cards match when name, health, strength, cost and keyword count are all
						// equal; only the first card of each group is kept, in order of first
						// appearance.
						return new { Name = card.GetOne<NameData>().Name, Health = card.GetOne<CardStatsData>().Health, Strength = card.GetOne<CardStatsData>().Strength, Cost = card.GetOne<CardCostData>().Cost, KeywordCount = card.GetOne<CardTextLookup>().Keywords.Count };
					}).Select(group => group.First())
			);
		}
		else
		{
			this.cards.AddRange (newCards);
		}
	}

	void updateStackCountDisplay (List<DataComposition> revealedEntities) 
	{
		this.countDisplay.Clear();
		
		foreach (var card in revealedEntities)
		{
			var currentChoice = this.selection.CurrentChoice as IDetailedRevealChoice;
			if (currentChoice != null)
			{
				int count = -1;
				var timeline = this.selectionTimeline.GetSelectionTimeline();
				var entity = card.GetOne<EntityComponent>();
				// Entities with no entry in ValidTargetCounts get no count.
				if (currentChoice.ValidTargetCounts.TryGetValue(entity.EntityID, out count) )
				{
					countDisplay.Add(entity, count );
				}
			}
		}
	}

	// gets the data list and updates it so it can be scrolled
	public void UpdateRevealedEntitiesList()
	{
		var dataList = new List<DataComposition>();
		// Shows at most indexChangeAmount cards from startingIndex, e.g. with 10 cards, start 8
		// and amount 4 it shows indices 8 and 9.
		for (int i = startingIndex; i < Mathf.Min(startingIndex + indexChangeAmount, cards.Count); i++ )
		{
			// Each shown card is a clone with RevealedCardData added.
			var composition = cards[i].Composition.Clone();
			composition.Add(new phoenix.match.data.RevealedCardData());
			dataList.Add (composition);
		}
		this.RevealedEntitiesList.SetData (dataList);
		updateStackCountDisplay(dataList);
	}

	public void IncrementList()
	{
		// Pages forward only if the next page would start inside cards, e.g. with start 4, amount
		// 4 and 8 cards it stays at 4; the list is refreshed either way.
		if (startingIndex + indexChangeAmount < cards.Count )
		{
			startingIndex += indexChangeAmount;
		}
		UpdateRevealedEntitiesList();
	}

	public void DecrementList()
	{
		startingIndex = Mathf.Max (0, startingIndex - indexChangeAmount);
		UpdateRevealedEntitiesList();
	}
}
