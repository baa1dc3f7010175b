/*
 * Owns the reveal-style dialogs and tracks which one is current. Each Open method hands a dialog
 * and its open coroutine to openDialog. openDialog either starts the new dialog or, when a
 * suppressible or discard dialog is already showing, closes that dialog instead. CloseDialog
 * clears the revealed cards and the temporary match entities, and forgets the current dialog once
 * its close animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.selection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RevealDialogInstantiator : MonoBehaviour
{
	[SerializeField] RevealDialogRenderer RevealDialog;
	[SerializeField] CustomChoiceRequiredDialogRenderer CustomChoiceDialog;
	[SerializeField] SigilSelectDialog sigilSelectDialog;
	[SerializeField] DiscardRevealDialogRenderer DiscardDialog;
	[SerializeField] phoenix.match.data.CustomChoiceStaticSelectDialog topBottomSelectDialog;
	[SerializeField] Transform ClickRoot;

	AnimatedDialogRenderer currentOpen;
	AnimationMatchData match;
	readonly List<EntityComponent> revealedCards = new List<EntityComponent>();

	public bool RevealIsOpened
	{
		get {
			return currentOpen != null && currentOpen.gameObject.activeSelf;
		}
	}

	public bool RevealIsSuppressable
	{
		get {
			return currentOpen != null && currentOpen.IsSuppressable;
		}
	}

	public IEnumerable<EntityComponent> RevealedCards
	{
		get
		{
			return revealedCards;
		}
	}

	void Start()
	{
		Finder.TryFind(out this.match);
		this.currentOpen = null;
	}

	public void OpenRevealDialog(IEnumerable<EntityComponent> entitiesToReveal, bool showCloseButton)
	{
		// Reopening the reveal dialog while it is active does nothing, which also keeps
		// revealedCards from being replaced.
		if (this.currentOpen == this.RevealDialog && this.RevealDialog.gameObject.activeSelf)
		{
			return;
		}
		revealedCards.Clear();
		revealedCards.AddRange(entitiesToReveal);
		this.openDialog(RevealDialog, RevealDialog.OpenDialog(revealedCards, showCloseButton, false));
	}

	public void OpenDiscardDialog (IEnumerable<EntityComponent> entitiesToReveal, solnerex.core.data.composition.DataComposition composition)
	{
		this.openDialog (DiscardDialog, this.DiscardDialog.OpenDialogWithComposition (entitiesToReveal, true, false, composition));
	}

	public void OpenCustomChoiceDialog(ICustomChoice choice)
	{
		// Top/bottom choices get their own dialog; every other custom choice uses the sigil
		// dialog.
		if (choice is phoenix.match.selection.node.TopBottomCustomChoiceTargetInfoNode)
		{
			openDialog(topBottomSelectDialog, this.topBottomSelectDialog.OpenDialog(choice));
		}
		else
		{
			openDialog(sigilSelectDialog, this.sigilSelectDialog.OpenDialog(choice));
		}
	}

	void openDialog(AnimatedDialogRenderer dialog, IEnumerator openCommand)
	{
		if (RevealIsOpened)
		{
			// A second open request while such a dialog is showing acts as a toggle: the shown
			// dialog closes and the new one is not opened. A non-suppressible, non-discard dialog
			// is replaced instead.
			if (RevealIsSuppressable || currentOpen == DiscardDialog)
			{
				CloseDialog();
				return;
			}
		}
		this.currentOpen = dialog;
		CommandUtil.Execute(openCommand);
	}

	public void OpenArchetypeCustomChoiceDialog(solnerex.core.match.selection.IArchetypeCustomChoice choice)
	{
		this.CustomChoiceDialog.ClickRoot = this.ClickRoot;
		this.openDialog(this.CustomChoiceDialog, this.CustomChoiceDialog.OpenDialog(choice));	
	}

	public void CloseDialog()
	{
		revealedCards.Clear();
		if (RevealIsOpened)
		{
			this.match.TemporaryEntities.Clear();
			StartCoroutine(this.currentOpen.CloseDialog (suppress: true)
				.Then(() => {
					// Cleared only after the close coroutine finishes, so RevealIsOpened stays
					// tied to the closing dialog until then.
					this.currentOpen = null;
				})
			);
		}
	}
}
