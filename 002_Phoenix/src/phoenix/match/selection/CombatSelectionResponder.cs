using System.Collections;
using System.Linq;
using solnerex.core.match.selection;
using phoenix.match.messages;
using UnityEngine;

namespace phoenix.match.selection
{
	/// <summary>
	/// Monitors our combat choices and cancels back to the common ancestor if we start choosing a 
	/// different creature to attack.
	/// </summary>
	class CombatSelectionResponder : MonoBehaviour
	{
		Selection selection;
		AnimationMatchData match;
		solnerex.core.session.SessionProvider session;

		void Start()
		{
			solnerex.core.Finder.TryFind(out selection);
			solnerex.core.Finder.TryFind(out session);
			match = GetComponent<AnimationMatchData>();

			selection.RegisterResponder<MultipleTargetInformationNode>(newChoice);
		}

		void OnDestroy()
		{
			selection.UnregisterResponder<MultipleTargetInformationNode>(newChoice);
		}
		
		private void newChoice(MultipleTargetInformationNode newChoice)
		{
			StartCoroutine(MonitorAttack(newChoice));
		}

		// Wait for the attackers to be seleced, then allow the user to backtrack all the way 
		// without completing any selections.
		private IEnumerator MonitorAttack(IEntityListSelection choice)
		{
			// Wait until at least one attacker has been picked.
			while (!choice.PreviousSelections.Any())
				yield return null;

			// Then wait while a target offer is open with picks in it, until the user backs out of
			// targeting or the offer changes.
			while (selection.CurrentOffer is MultipleSelectionWithTargetsNode &&
				((MultipleSelectionWithTargetsNode)selection.CurrentOffer).PreviousSelections.Any())
			{
				yield return null;
			}

			// If a different choice is now current, ask the server to backtrack combat selection,
			// then end the local offer.
			if (selection.CurrentChoice != null &&
				selection.CurrentChoice != choice)
			{
				session.Write(Outgoing.BacktrackCombatSelection(match.GameID));
				selection.EndOffer();
			}
		}
	}
}
