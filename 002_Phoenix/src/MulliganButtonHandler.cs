/*
 * Drives the mulligan Keep and Redraw buttons. Start caches the MulliganControl and Animator, and
 * Update, Keep, Redraw and UpdateButtonStates all read that control. Keep and Redraw pass the
 * player's choice to the control. UpdateButtonStates decides which buttons are shown and
 * interactable, and it enables Keep only after a client trigger has run without being denied.
 */
using solnerex.core;
using solnerex.core.input.compositeModule;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using phoenix.analytics;
using phoenix.data;
using phoenix.eventTriggers;
using phoenix.eventTriggers.clientTriggers;
using solnerex.core.eventTriggers.clientTriggers;
using phoenix.match.animation;
using phoenix.match.commands.sequences;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;


[RequireComponent(typeof(Animator))]
public class MulliganButtonHandler : MonoBehaviour
{
	#region Serialized Data
	public GameObject ForcedDrawButtonGroup;
	public GameObject RedrawButtonGroup;
	[SerializeField]
	private Button[] KeepButtons;
	[SerializeField]
	private Button[] RedrawButtons;
	#endregion

	#region Private Data
	private MulliganControl control;
	private Animator animator;
	private bool autoKept;
	#endregion

	#region Unity Events
	/// <summary>
	/// Start must run before Update, Keep or Redraw, because they use control with no null check;
	/// UpdateButtonStates looks the control up itself.
	/// </summary>
	protected void Start()
	{
		control = MulliganControl.Find();
		animator = GetComponent<Animator>();
		autoKept = false;
	}

	private void Update()
	{
		// autoKept latches so that a forced keep calls Keep only once, even while ForceKeep stays
		// true on later frames.
		if (control.ForceKeep && !autoKept)
		{
			autoKept = true;
			Keep();
		}
	}
	#endregion

	#region Public Methods
	public void Keep()
	{
		AnalyticsManager.LogSceneChangeMessage("TMP_MulliganKeepPressed");

		Action keepAction;
		// With ForceKeep the outcome is already settled, so the action only clears
		// MulliganChoicePresented; otherwise it sends false, the opposite of the true that Redraw
		// sends.
		if (control.ForceKeep)
		{
			//We already know we're keeping, so this is easy
			keepAction = () => { control.MulliganChoicePresented = false; };
		}
		else
		{
			keepAction = () => { control.MakeMulliganChoice(false); };
		}
		
		// The action is not called here; it is handed to KeepCommand, which runs across frames
		// inside the coroutine.
		StartCoroutine(runKeepCommand(keepAction));
	}

	private IEnumerator runKeepCommand(Action keepAction)
	{
		KeepCommand keepCommand = new KeepCommand(control, keepAction);
		// Steps the KeepCommand enumerator by hand and yields each value, so Unity waits on
		// whatever the command yields.
		while (keepCommand.MoveNext())
			yield return keepCommand.Current;
	}

	public void Redraw()
	{
		AnalyticsManager.LogSceneChangeMessage("TMP_MulliganRedrawPressed");

		// Unlike Keep, the choice is sent at once and the buttons are dismissed through the
		// animator trigger.
		control.MakeMulliganChoice(true);
		animator.SetTrigger("DismissButtons");
	}

	public void UpdateButtonStates()
	{
		// This can run before Start, so the control is looked up here if it is still missing.
		if (control == null)
		{
			control = MulliganControl.Find();
		}

		// Redraw buttons are hidden when a keep is forced, and the forced draw group is always
		// hidden here.
		RedrawButtonGroup.SetActive(!control.ForceKeep);
		ForcedDrawButtonGroup.SetActive(false);

		if (!control.MulliganChoicePresented)
		{
			// Do not allow interactions until the mulligan choice is presented
			foreach (var button in KeepButtons)
			{
				button.interactable = false;
			}
			foreach (var button in RedrawButtons)
			{
				button.interactable = false;
			}
		}
		else
		{
			foreach(var button in RedrawButtons)
			{
				button.interactable = true;
			}
			
			// Redraw buttons turn on at once, but Keep buttons stay as they were until this
			// coroutine finishes.
			StartCoroutine(EnableKeepButtonsIfAllowed());
		}
	}

	private IEnumerator EnableKeepButtonsIfAllowed()
	{
		var trigger = new PhoenixMulliganPassTrigger();
		// The trigger's enumerator runs to completion before trigger.Denied is read.
		IEnumerator context = Finder.FindOrThrow<ClientEventResponder>().SignalTrigger(trigger);
		while (context.MoveNext())
			yield return context.Current;

		foreach(var button in KeepButtons)
		{
			button.interactable = !trigger.Denied;
			if(!trigger.Denied)
			{
				// A selection is attempted for every allowed Keep button, in array order.
				EventSystem.current.SelectIfAllowed(button.gameObject.GetComponent<Selectable>());
			}
		}
	}
	#endregion
}
