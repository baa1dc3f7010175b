using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.selection;

namespace phoenix.match.selection.preemptiveAttack
{
	/// <summary>
	/// Attacks from the main phase: each attacker is picked in the offer of priority (unless a click has picked it) with its attack and, when the attack
	/// has one target to take (or may take the opponent), that target; the offer is answered and the next attacker waits
	/// for the server's next offer.
	/// </summary>
	public class PreemptiveAttack : Command
	{
		private readonly List<EntityID> attackers;
		private readonly Selection selection;

		public PreemptiveAttack(EntityID attacker) : this(new[] { attacker })
		{
		}

		public PreemptiveAttack(IEnumerable<EntityID> attackers)
		{
			// The attackers are copied once, so later changes to the passed sequence do not affect
			// the attack.
			this.attackers = attackers.ToList();
			Finder.FindOrThrow(out selection);
		}

		protected override IEnumerator execute()
		{
			foreach (var attacker in attackers)
			{
				var offer = selection.CurrentOffer;
				var picked = selection.CurrentChoice as ActionsNode; // a click on the attacker has picked it already (ClickOrStickyDrag)
				// Unless the current choice is already this attacker's action node, the attacker
				// is first picked from the offered entity list.
				if (picked == null || !attacker.Equals(picked.Entity))
				{
					var entityChoice = selection.CurrentChoice as IEntityListSelection;
					// An attacker that cannot be picked from the current offer is skipped, and the
					// remaining attackers are still tried.
					if (offer == null || entityChoice == null || !entityChoice.AvailableSelections.Contains(attacker))
					{
						continue;
					}
					entityChoice.Select(attacker);
					offer.Advance();
				}
				var actionChoice = selection.CurrentChoice as IActionSelection;
				if (actionChoice == null || !actionChoice.AvailableAbilities.Any(a => a.ActionID == SelectionConstants.AttackAbility))
				{
					// An attacker without the attack ability cancels the offer instead of being
					// left half-chosen.
					offer.Cancel();
					continue;
				}
				actionChoice.Select(SelectionConstants.AttackAbility);
				offer.Advance();
				var targetChoice = selection.CurrentChoice as IEntityListSelection;
				// If the choice did not move past the action node after Advance, the attack has no
				// target to choose.
				if (targetChoice != null && targetChoice != actionChoice)
				{
					var opponent = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline().Entities.Player2.Player.EntityID;
					// A single option is taken. Among several options the opponent (Player2) is
					// taken if offered. Otherwise the command stops and leaves the target choice
					// unanswered.
					var target = targetChoice.AvailableSelections.Count == 1 ? targetChoice.AvailableSelections[0] :
						targetChoice.AvailableSelections.Contains(opponent) ? opponent : null;
					if (target == null)
					{
						yield break;
					}
					targetChoice.Select(target);
					offer.Advance();
				}
				// Each attacker needs a fresh offer, so wait until the server replaces the one
				// just answered.
				while (selection.CurrentOffer == offer)
				{
					yield return null;
				}
			}
		}
	}
}
