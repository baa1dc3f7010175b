/*
 * Runs the match's phase and action button. Each frame it reads the current selection choice,
 * decides whether a click confirms, cancels or does nothing, and picks a localized label and a
 * colour. Start finds the input manager, loads the Loc strings and starts a coroutine that waits
 * for an active player to learn whose turn it is; UpdateTurnState can later overwrite that flag.
 * setButtonText maps the choice's prompt ID to a label. When there is no choice, it falls back to
 * waiting or turn text based on the stack, the combat phases and the turn. Every label and colour
 * change goes through setButtonState, which also records the colour used for the hover glow.
 */
using phoenix.enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.input;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using phoenix.data;
using phoenix.match.delorean;
using phoenix.match.animation;
using phoenix.match.clickanddrag;
using phoenix.util;

public class PhaseButton : ActionButton
{
	#region data

	public bool BlockDraw;
	public PhaseButtonColor buttonColor;
	public string clickSound = "Button_2";
	public bool CombatTextOverride = false;

	private ButtonColor currentColor;
	private bool gameStarted;
	private InputManager input;
	private SelectionTimeline selectionTimeline;

	private AnimationMatchData _match;
	/// <summary>
	/// Finds AnimationMatchData on first use and keeps it for later calls.
	/// </summary>
	private AnimationMatchData match
	{
		get
		{
			if (_match == null) { _match = Finder.FindOrThrow<AnimationMatchData>(); }
			return _match;
		}
	}

	/// <summary>
	/// Buffer filled by StackEffects.GetSources and cleared right after use, so the list itself is
	/// not reallocated on each call.
	/// </summary>
	private readonly List<EntityID> stackSourceEntityIds = new List<EntityID>();

	/// <summary>
	/// Stays true until setActivePlayer or UpdateTurnState sets it.
	/// </summary>
	private bool isPlayerOneTurn = true;

	#endregion

	#region Setup

	protected override void Start()
	{
		base.Start();

		input = InputManager.Find();
		StartCoroutine(setActivePlayer());

		// Loc.Setup must run before any label is built; until then every Loc string except Blank
		// is null.
		Loc.Setup();

		setButtonState(Loc.Blank, ButtonColor.Grey, true);
	}

	/// <summary>
	/// Polls once per frame until the match has an active player, then compares that player with
	/// the current match's Player1AccountID.
	/// </summary>
	private IEnumerator setActivePlayer()
	{
		while (match.ActivePlayer == null)
		{
			yield return null;
		}

		var cMatch = CurrentMatch.Find();
		isPlayerOneTurn = match.ActivePlayer == cMatch.Player1AccountID;
	}

	#endregion

	#region Update

	private static int MAXIMUM_HAND_SIZE = 9;

	protected override void Update()
	{
		// Frames are skipped until the match is initialized, a selection exists, and the selection
		// timeline is found and initialized; the timeline is kept once found.
		if (!match.Initialized || selection == null)
			return;

		if (selectionTimeline == null)
		{
			selectionTimeline = matchQueues.GetSelectionTimeline();
		}
		if (selectionTimeline == null || !selectionTimeline.Initialized)
			return;

		var mayProceed = false;
		var mayCancel = false;

		// gameStarted feeds getCurrentPlayerText, which gives a blank label until an active player
		// exists.
		gameStarted = this.match.ActivePlayer != null;

		if (drag == null)
		{
			Finder.TryFind(out drag);
		}

		if (selection.CurrentChoice != null)
		{
			mayProceed = selection.CurrentChoice.MayAdvance;
			mayCancel = selection.CurrentChoice.MayCancel;

			// Confirm wins over Cancel when both are allowed; with no choice a click does nothing,
			// and ButtonEnabled below is then false.
			clickAction = ActionButton.Action.NONE;
			if (mayProceed)
				clickAction = ActionButton.Action.Confirm;
			else if (mayCancel)
				clickAction = ActionButton.Action.Cancel;
		}
		else
		{
			clickAction = ActionButton.Action.NONE;
		}

		ButtonEnabled = mayProceed || mayCancel;

		setButtonText(selection.CurrentChoice);

		if (input.IsCursorOrPressOver(transform))
		{
			// The glow uses currentColor, which setButtonText has just set this frame through
			// setButtonState.
			buttonColor.ShowGlow(currentColor);
		}
		else
		{
			buttonColor.ClearGlow();
		}
	}

	#endregion

	#region State Management

	/// <summary>
	/// Toggles button state when turn swaps
	/// </summary>
	/// <param name="isPlayerOneTurn"> True if player one's turn</param>
	public void UpdateTurnState(bool isPlayerOneTurn)
	{
		this.isPlayerOneTurn = isPlayerOneTurn;
		// Before the first phase the label is empty; after that it is your-turn or opponent-turn
		// text, which still depends on gameStarted.
		string curPhaseLoc = (match.CurrentPhase == Phases.UnInitialized) ? string.Empty : getCurrentPlayerText();
		setButtonState(curPhaseLoc, ButtonColor.Grey, true);
	}

	/// <summary>
	/// Sets the label and color from the prompt of the current choice.
	/// </summary>
	protected override void setButtonText(ISelectionNode choice)
	{
		// Starts from the current label, so a path that sets none keeps the old text, as in the
		// default case when the choice can neither advance nor cancel.
		string newLabel = label.Text;
		ButtonColor newColor;

		if (choice is IMulliganChoice)
		{
			newLabel = getCurrentPlayerText();
			newColor = ButtonColor.Grey;
		}
		else if (choice != null && choice.Prompt != null)
		{
			var entitySelection = choice as IEntityListSelection;
			// For entity list selections, for example with MinToSelect 2, two previous picks give
			// Continue and one pick gives Cancel.
			string cancelText = (entitySelection != null && entitySelection.PreviousSelections.Count >= entitySelection.MinToSelect) ? Loc.Continue : Loc.Cancel;

			var hinted = choice as IHintedEntitySelection;
			var hasHelpfulHints = false;
			if (hinted != null)
			{
				// One available selection whose hint strength is not None is enough to count as
				// helpful.
				for (int i = 0; i < hinted.AvailableSelections.Count; ++i)
				{
					TargetStrength theStrength = hinted.HintStrength(hinted.AvailableSelections[i]);
					if (theStrength != TargetStrength.None)
					{
						hasHelpfulHints = true;
						break;
					}
				}
			}

			var actionSelect = choice is IActionSelection;
			// Grey when the choice can neither cancel nor advance; otherwise green when there is a
			// helpful hint or it is an action selection, and blue in any other case.
			newColor = (choice.MayCancel || choice.MayAdvance) ? (hasHelpfulHints || actionSelect) ? ButtonColor.Green : ButtonColor.Blue : ButtonColor.Grey;

			switch (choice.Prompt.ID)
			{
				#region Main Phase Selections
				case Prompt.Main:
					newLabel = Loc.EndTurn;
					// Because EndTurn was just assigned, this branch runs only when the localized
					// EndTurn and Cancel texts are the same string.
					if (newLabel == Loc.Cancel)
					{
						newLabel = Loc.EndTurn;
						newColor = ButtonColor.Grey;
					}

					// The main phase turns grey while any forced selection is still unpicked; a
					// null entitySelection counts as satisfied.
					if (!(checkForcedSelections(entitySelection)))
					{
						newColor = ButtonColor.Grey;
					}
					break;
				#endregion
				#region Stack Phase Selections
				case Prompt.Response:
					if (choice.MayAdvance || choice.MayCancel)
					{
						// Emptiness comes from the node itself when it is a
						// SelectionWithTargetsAndActionsNode, otherwise from the number of
						// children in the timeline's stack.
						var stackEmpty = (choice is SelectionWithTargetsAndActionsNode) ? (choice as SelectionWithTargetsAndActionsNode).StackEmpty : selectionTimeline.Entities.Stack.Children.Count == 0;

						// Priority: a non-empty stack gives Continue, then combat gives Fight,
						// then the end phase when isPlayerOneTurn is false gives Start Turn, and
						// otherwise cancelText applies.
						if (!stackEmpty)
						{
							newLabel = Loc.Continue;
						}
						else if (isInCombat())
						{
							newLabel = Loc.Fight;
						}
						else if (!isPlayerOneTurn && selectionTimeline.CurrentPhase == Phases.EndPhase)
						{
							newLabel = Loc.StartTurn;
						}
						else
						{
							newLabel = cancelText;
						}
					}
					else
					{
						newLabel = Loc.Blank;
					}

					break;
				#endregion
				#region Attack Selections
				case Prompt.Attack:
					newLabel = Loc.Attack;
					newColor = (checkForcedSelections(entitySelection)) ? ButtonColor.Blue : ButtonColor.Grey;
					break;
				#endregion
				#region Defend Selections
				case Prompt.Block:
					// Any prior pick gives Block in green; with none, No Blocks keeps the colour
					// worked out above.
					if (entitySelection.PreviousSelections.Any())
					{
						newLabel = Loc.Block;
						newColor = ButtonColor.Green;
					}
					else
					{
						newLabel = Loc.NoBlocks;
					}
					break;
				#endregion
				#region Block Selections
				case Prompt.BlockPhase:
					newLabel = Loc.NoBlocks;
					break;
				#endregion
				#region Damage Breakdown
				case Prompt.DamageBreakdown:
					newLabel = Loc.Blank;

					break;
				#endregion
				#region Discard Selections
				case Prompt.Discard:
					newLabel = Loc.Discard;
					break;
				case Prompt.DiscardToHandLimit:
					newLabel = Loc.Blank;
					break;
				#endregion
				default:
					{
						if (choice.MayAdvance)
						{
							// Advance with cancel gives Continue, and advance alone gives Skip.
							newLabel = (choice.MayCancel) ? Loc.Continue : Loc.Skip;
						}
						else if (choice.MayCancel)
						{
							newLabel = Loc.Cancel;
						}

						break;
					}
			}
		}
		else
		{
			#region No Current Choice
			// GetSources fills the shared list, which is cleared after use so the next call starts
			// empty.
			selectionTimeline.StackEffects.GetSources(stackSourceEntityIds);
			// The stack counts as empty here only when neither the stack's children nor the
			// sources of stack effects include an entity owned by selectionTimeline.Player1.
			var stackEmpty = (choice as SelectionWithTargetsAndActionsNode) != null  ? (choice as SelectionWithTargetsAndActionsNode).StackEmpty
				: selectionTimeline.Entities.Stack.Children.Count(e => e.OwningPlayerID == selectionTimeline.Player1) == 0
					&& stackSourceEntityIds.Select(id => selectionTimeline.Entities[id]).Count(e => e.OwningPlayerID == selectionTimeline.Player1) == 0;
			stackSourceEntityIds.Clear();

			// Order: Player1-owned stack entries mean Waiting, then CombatTextOverride blanks the
			// label, then combat or the end phase on isPlayerOneTurn means Waiting, then false
			// isPlayerOneTurn shows opponent text, and anything else is blank.
			if (!stackEmpty)
				newLabel = Loc.Waiting;
			else if (CombatTextOverride)
				newLabel = Loc.Blank;
			else if (isInCombat())
				newLabel = Loc.Waiting;
			else if ((isPlayerOneTurn && selectionTimeline.CurrentPhase == Phases.EndPhase))
				newLabel = Loc.Waiting;
			else if (!isPlayerOneTurn)
				newLabel = Loc.OppTurn;
			else
				newLabel = Loc.Blank;

			newColor = ButtonColor.Grey;

			#endregion
		}

		setButtonState(newLabel, newColor, true);
	}

	private bool isInCombat()
	{
		// Block, Fight, PreFightStack and Duel are checked on both the selection timeline and the
		// match, so either one being in combat is enough.
		return selectionTimeline.CurrentPhase == Phases.BlockPhase || selectionTimeline.CurrentPhase == Phases.FightPhase || selectionTimeline.CurrentPhase == Phases.PreFightStack
			|| selectionTimeline.CurrentPhase == Phases.DuelPhase || match.CurrentPhase == Phases.BlockPhase || match.CurrentPhase == Phases.FightPhase
			|| match.CurrentPhase == Phases.PreFightStack || match.CurrentPhase == Phases.DuelPhase;
	}

	#endregion

	#region Helper Functions

	protected override void onClicked()
	{
		// The sound plays only when the click will confirm or cancel; the display is reset before
		// base.onClicked handles the click.
		if (clickAction != ActionButton.Action.NONE)
		{
			AudioController.Play(clickSound);
		}

		ClearDisplay();

		base.onClicked();
	}

	public void ClearDisplay()
	{
		// Blank while isPlayerOneTurn is true and opponent-turn text otherwise, always grey.
		setButtonState((isPlayerOneTurn)
			? Loc.Blank
			: Loc.OppTurn, ButtonColor.Grey, true);
	}

	private static bool checkForcedSelections(IEntityListSelection node)
	{
		// True when node is null or every forced selection is among PreviousSelections; for
		// example, forced A and B with only A picked gives false.
		bool toReturn = true;

		if (node != null)
		{
			for (int i = 0; i < node.ForcedSelections.Count; ++i)
			{
				if (!node.PreviousSelections.Contains(node.ForcedSelections[i]))
				{
					toReturn = false;
					break;
				}
			}
		}
		return toReturn;
	}

	#endregion

	#region Color

	private void setButtonState(string newLabel, ButtonColor color, bool changeLabel)
	{
		// currentColor is kept so that Update can draw the hover glow in the same colour.
		currentColor = color;
		buttonColor.SetColor(color);

		// Every call in this class passes true, so the label is always replaced.
		if (changeLabel)
		{
			setLabel(newLabel);
		}
	}
	#endregion

	#region Strings
	private void setLabel(string labelText)
	{
		label.Text = labelText;
	}

	private string getCurrentPlayerText()
	{
		// Blank before the game starts, then your-turn or opponent-turn text depending on
		// isPlayerOneTurn.
		return gameStarted ? (isPlayerOneTurn) ? Loc.YourTurn : Loc.OppTurn : Loc.Blank;
	}

	private static class Loc
	{
		public static string Skip;
		public static string Cancel;
		public static string Continue;
		public static string Waiting;
		public static string EndTurn;
		public static string Attack;
		public static string Fight;
		public static string Block;
		public static string NoBlocks;
		public static string StartTurn;
		/// <summary>
		/// Blank is the only string set at declaration; all the others are filled in by Setup.
		/// </summary>
		public static string Blank = string.Empty;
		public static string Discard;
		public static string YourTurn;
		public static string OppTurn;

		public static void Setup()
		{
			// Each string is looked up by key through L.LT.
			Skip			= L.LT("actionButton.skip");
			Cancel			= L.LT("actionButton.cancel");
			Continue		= L.LT("actionButton.continue");
			Waiting			= L.LT("actionButton.waitingForEnemy");
			EndTurn			= L.LT("actionButton.endturn");
			Attack			= L.LT("actionButton.attack");
			Fight			= L.LT("actionButton.fight");
			Block			= L.LT("actionButton.block");
			NoBlocks		= L.LT("actionButton.noBlocks");
			StartTurn		= L.LT("actionButton.startyourturn");
			Discard			= L.LT("actionButton.discard");
			YourTurn		= L.LT("match.stinger.yourturn");
			OppTurn			= L.LT("match.stinger.opponentturn");
		}
	}
	#endregion

	#region Prompts
	private static class Prompt
	{
		/// <summary>
		/// Compared for exact equality with choice.Prompt.ID in setButtonText's switch.
		/// </summary>
		public const string Response = "com.sylevia.phoenix.rules.states.StackPhaseState.doState.MayPlayFastCardsOrActivatedAbilities";
		public const string Attack = "com.sylevia.phoenix.rules.states.AttackPhase.DoState.TargetSelectionPrompt";
		public const string Block = "com.sylevia.phoenix.rules.states.DefendPhase.DoState.TargetSelectionPrompt";
		public const string BlockPhase = "com.sylevia.phoenix.rules.states.BlockPhase.selectCards";
		public const string Discard = "$$$com.sylevia.phoenix.rules.actions.phoenix.Discard.Prompt1$$$";
		public const string DiscardToHandLimit = "$$$com.sylevia.phoenix.rules.actions.phoenix.DiscardToHandLimit.Prompt1$$$";
		public const string Main = "com.sylevia.phoenix.rules.states.MainPhase.selectCards";
		public const string DamageBreakdown = "com.sylevia.phoenix.rules.states.FightPhase.DamageBreakdown";
	}
	#endregion
}
