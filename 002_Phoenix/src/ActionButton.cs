/*
 * An enabled match button that, on click, advances or cancels the root of the selection's current
 * choice and refreshes its label every frame from that choice.
 */
using solnerex.core;
using solnerex.core.match.selection;
using phoenix.match;
using phoenix.match.clickanddrag;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button of the match acting on the offer the player is answering: Confirm advances it, Cancel steps it back.
/// </summary>
public abstract class ActionButton : MonoBehaviour, IPointerClickHandler
{
	public enum Action { NONE, Confirm, Cancel }

	[SerializeField]
	protected FreeTypePluginTextArea label;

	protected Selection selection;
	protected MatchQueues matchQueues;
	protected ClickAndDrag drag;
	/// <summary>
	/// Set by subclasses; while it stays NONE, an enabled click reaches onClicked but changes
	/// nothing.
	/// </summary>
	protected Action clickAction = Action.NONE;

	public bool ButtonEnabled { get; protected set; }

	protected virtual void Start()
	{
		selection = Selection.Get();
		matchQueues = MatchQueues.Find();
	}

	protected virtual void Update()
	{
		// Needs Start to have found the selection first; the subclass picks the text, and the
		// choice may be null.
		setButtonText(selection.CurrentChoice);
	}

	protected abstract void setButtonText(ISelectionNode choice);

	public void OnPointerClick(PointerEventData eventData)
	{
		if (ButtonEnabled)
		{
			onClicked();
		}
	}

	protected virtual void onClicked()
	{
		var choice = selection.CurrentChoice;
		if (choice == null)
			return;

		if (clickAction == Action.Confirm)
			choice.Root.Advance();
		else if (clickAction == Action.Cancel)
			choice.Root.Cancel();
	}
}
