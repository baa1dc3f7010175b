/*
 * Listens to Selection for root choices and advances them when the player has nothing useful to
 * pick. A choice qualifies only if it is the current choice, may advance and is an entity list.
 * With no available or previous selections it advances on Player2's turn, outside MainPhase, or
 * while the stack holds effects. With SmartAutoPass on and a hinted choice whose every available
 * target hints Friendly, it advances on Player2's turn or outside MainPhase.
 */
using System.Linq;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using solnerex.core.settings.serverSettings;
using phoenix.enums;
using phoenix.preferences;
using UnityEngine;

namespace phoenix.match.selection
{
	/// <summary>
	/// Automatically passes when there would otherwise be no input.
	/// </summary>
	class AutoPassResponder : MonoBehaviour
	{
		Selection selection;
		MatchQueues matchQueues;

		void Start ()
		{
			solnerex.core.Finder.TryFind(out selection);
			solnerex.core.Finder.TryFind(out matchQueues);

			selection.RegisterResponder<ISelectionRoot>(rootChoice);
		}

		void OnDestroy ()
		{
			// Mirrors the registration in Start so the destroyed component stops receiving root
			// choices.
			selection.UnregisterResponder<ISelectionRoot>(rootChoice);
		}

		private void rootChoice(ISelectionRoot choice)
		{
			var selectionTimeline = matchQueues.GetSelectionTimeline();

			bool smartPassSetting = Prefs.Instance.SmartAutoPass;

			if (choice == selection.CurrentChoice && 
			    choice.MayAdvance &&
			    choice is IEntityListSelection)
			{
				var entityList = choice as IEntityListSelection;

				if (choice.MayAdvance)
				{
					// if there is no explicit choice offered anyway, advance
					if (entityList.AvailableSelections.Count() == 0 &&
					    entityList.PreviousSelections.Count() == 0)
					{
						if (selectionTimeline.ActivePlayer == selectionTimeline.Player2 ||
						    selectionTimeline.CurrentPhase != Phases.MainPhase ||
						    selectionTimeline.StackEffects.GetStackCount() > 0)
							choice.Advance();
					}
					// SmartAutoPass allows you to automatically pass when there's no 
					// point in giving you priority.
					else if (smartPassSetting && choice is IHintedEntitySelection)
					{
						IHintedEntitySelection hintedChoice = choice as IHintedEntitySelection;

						// Starts true only when targets exist, so an empty list never
						// smart-passes; any non-Friendly hint clears it.
						bool smartPass = entityList.AvailableSelections.Count() > 0;

						// if hinted target is not Friendly, don't autopass
						foreach (var targetID in entityList.AvailableSelections)
						{
							if (hintedChoice.HintStrength(targetID) !=
								TargetStrength.Friendly) {
								smartPass = false;
								break;
							}
						}

						if (smartPass)
						{
							// Unlike the empty-list case, a non-empty stack alone does not advance
							// here.
							if (selectionTimeline.ActivePlayer == selectionTimeline.Player2 ||
							    selectionTimeline.CurrentPhase != Phases.MainPhase)
								choice.Advance();
						}
					}
				}
			}
		}
	}
}
