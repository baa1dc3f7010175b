/*
 * Builds a synthetic multiple-selection request from the current offer. Every entity with the
 * attack ability gets exactly one possible target: the opponent's player entity. GameID and
 * Counter come from the selection's offer message, and entities the offer hints as strong targets
 * become forced targets. FauxAttackBundle adds the result as its last message.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.ids;
using solnerex.core.localization;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using solnerex.core.match.selection.messages.incoming;
using solnerex.core.match.sequence;
using solnerex.core.match.sequence.messages;
using solnerex.core.rules;
using phoenix.advancedCampaign;
using phoenix.match.delorean;
using phoenix.match.selection.multipleselection;
using phoenix.match.selection.validity;
using phoenix.rules;
using phoenix.rules.actions;
using SelectionConstants = phoenix.match.SelectionConstants;
using System.Linq;

namespace phoenix.match.selection.preemptiveAttack
{
	/// <summary>
	/// A minor part of the Faux Attack.
	/// This is the selection packet sent during the Main Phase in response to an opponent's IPlayerOffer
	///   which wants the local player to attack.
	/// </summary>
	internal static class FauxAttackSelection
	{
		public static SequenceMessage Message()
		{
			var selPhase = Finder.FindOrThrow<Selection>().OfferMessage;
			var o = Finder.FindOrThrow<MatchQueues>();
			var selection = o.GetSelectionTimeline();
			var opponent = selection.Entities.Player2.Player.EntityID;

			AbilityID attackAbility = SelectionConstants.AttackAbility;
			var selectionVal = Finder.FindOrThrow<Selection>();
			// The current offer must be a SelectionWithTargetsAndActionsNode. Otherwise the
			// as-cast yields null and reading TargetMap throws.
			var swtaan = selectionVal.CurrentOffer as SelectionWithTargetsAndActionsNode;
			var targetMap = swtaan.TargetMap;
			var attackerMap = targetMap.
				Where(x=>x.SelectableAction.ActionID == attackAbility);
			// For example, with attackers A and B where only A has a STRONG_TARGET hint, dict
			// holds both A and B, each pointing at the opponent, and ForcedTargets is [A].
			var forcedTargets = attackerMap
				.Where(x => swtaan.HintStrength(x.EntityID) == TargetStrength.STRONG_TARGET)
				.Select(x=>x.EntityID);

			var dict = new Dictionary<EntityID, MultipleTargetInformation>();
			foreach (var attacker in attackerMap)
			{
				var minfo = new MultipleTargetInformation
				{
					TargetPrompt = fauxTargetPrompt(),
					NumberToSelect = 1,
					AccountID = selection.Player1,
				};
				// With a single target and NumberToSelect of 1, each attacker can only be aimed at
				// the opponent.
				minfo.Targets = new ExternalAttackersBlockersTargetInfo[]
				{
					new ExternalAttackersBlockersTargetInfo { Entity = opponent }
				};
				// Dictionary.Add throws if one entity appears in more than one attack entry of the
				// target map.
				dict.Add(attacker.EntityID, minfo);
			}

            var message = new MultipleSelectionWithTargetsRequired
			{
				GameID = selPhase.GameID,
				TargetMap = dict,
				ForcedTargets = forcedTargets.ToArray(),
				Counter = selPhase.Counter,
				Prompt = fauxTargetPrompt(),
			};

			return new SequenceMessage(null, message);
		}

		private static LocalizableText fauxTargetPrompt()
		{
			// Note that this prompt never appears.
			return new LocalizableText("$$$com.sylevia.phoenix.rules.states.AttackPhase.DoState.TargetSelectionPrompt$$$");
		}
	}
}
