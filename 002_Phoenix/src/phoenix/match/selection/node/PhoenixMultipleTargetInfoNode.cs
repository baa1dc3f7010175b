/*
 * Replaces the base multiple-target node so that picking or dropping a target plays attack or
 * defend effects locally and also tells the server. The current phase of the selection timeline
 * picks the pair of calls: main phase means attacking, block phase means defending, and any other
 * phase does nothing. select and unselect mirror each other, and each effect call comes before its
 * matching outgoing message.
 */
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.session;
using phoenix.match.delorean;
using phoenix.match.messages;
using UnityEngine;
using phoenix.enums;

namespace phoenix.match.selection.node
{
	// phoenix version of MultipleTargetInfoNode
	internal class PhoenixMultipleTargetInfoNode : MultipleTargetInformationNode
	{
		private readonly MatchQueues matchQueues;
		private readonly SessionProvider session;

		private const string phoenixMultipleTargetInfoType = "PhoenixMultipleTargetInformation";

		public PhoenixMultipleTargetInfoNode(ISelectionNodeFactory factory, ISelectionRoot root, ISelectionNode parent,
			MultipleTargetInformation targetInfo, EntityID source) : base(factory, root, parent, targetInfo, source)
		{
			// TryFind leaves a field unset when nothing is found. select and unselect use both
			// fields without a check, so both objects must exist when the node is built.
			Finder.TryFind(out matchQueues);
			Finder.TryFind(out session);
		}


		protected override void select(EntityID selection)
		{
			var animData = Finder.FindOrThrow<AnimationMatchData>();
			var phase = matchQueues.GetSelectionTimeline();
			bool mainPhase = phase.CurrentPhase == Phases.MainPhase;
			bool blockPhase = phase.CurrentPhase == Phases.BlockPhase;

			if (mainPhase)
			{
				animData.AttackEffects.BeginAttack(Source, selection);
				session.Write(Outgoing.DeclareAttacker(phase.GameID, Source, selection));
			}
			else if (blockPhase)
			{
				animData.AttackEffects.BeginDefend(Source, selection);
				session.Write(Outgoing.DeclareDefender(phase.GameID, Source, selection));
			}
		}

		protected override void unselect(EntityID selection)
		{
			var phase = matchQueues.GetSelectionTimeline();
			var animData = AnimationMatchData.Find();
			bool mainPhase = phase.CurrentPhase == Phases.MainPhase;
			bool blockPhase = phase.CurrentPhase == Phases.BlockPhase;

			if (mainPhase)
			{
				animData.AttackEffects.ClearAttackEffects(Source);
				session.Write(Outgoing.ClearAttacker(phase.GameID, Source));
			}
			else if (blockPhase)
			{
				animData.AttackEffects.ClearDefendEffects(Source);
				session.Write(Outgoing.ClearDefender(phase.GameID, Source));
			}
		}

		/// <summary>
		/// Reports a fixed kind string for this node type.
		/// </summary>
		protected override string GetKind()
		{
			return phoenixMultipleTargetInfoType;
		}
	}
}
