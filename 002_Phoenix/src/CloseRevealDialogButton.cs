/*
 * On a primary click, cancels the current offer when its current choice allows cancelling, then
 * closes whatever reveal dialog is open; the click listener added in Start is removed in
 * OnDestroy.
 */
using solnerex.core;
using solnerex.core.events;
using solnerex.core.input.click;
using solnerex.core.match.selection;
using UnityEngine;

public class CloseRevealDialogButton : MonoBehaviour 
{
	Selection selection;

	void Start()
	{
		transform.AddListener<ClickedEvent> (onClick);
		Finder.TryFind(out selection);
	}

	void OnDestroy()
	{
		transform.RemoveListener<ClickedEvent> (onClick);
	}

	void onClick(ClickedEvent evt)
	{
		if(ClickUtil.IsPrimaryPress(evt))
        {
			if (selection.CurrentChoice != null && selection.CurrentChoice.MayCancel)
			{
				selection.CurrentOffer.Cancel();
			}

			var revealDialogInstantiator = Finder.FindOrThrow<RevealDialogInstantiator>();
			revealDialogInstantiator.CloseDialog();
        }
	}
}
