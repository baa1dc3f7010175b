/*
 * Decides why a click on a card in the main phase may have failed and shows a fail-feedback prompt
 * for promptDuration seconds (2 by default). FindFailFeedbackReason dispatches on the card's
 * parent: a card in hand is checked for missing influence, and a card on the field is checked for
 * the second main phase. A null reason shows nothing.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.localization;
using solnerex.core.match;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.match;
using phoenix.match.data;
using phoenix.match.data.player;
using phoenix.match.delorean;

namespace phoenix.eventTriggers.commands {
	class ShowFailFeedbackForClickedEntityCommand : Command {
		private const string CannotPayInfluence = "com.sylevia.phoenix.data.tutorial.GeneralFailFeedbackActions.CannotPayInfluence";
		private const string UnitsAttackTogether = "com.sylevia.phoenix.data.tutorial.GeneralFailFeedbackActions.UnitsAttackTogether";

		private readonly EntityComponent clickedEntity;
		private readonly float promptDuration;
		private readonly SelectionTimeline trueTimeline;

		public ShowFailFeedbackForClickedEntityCommand(EntityComponent clickedEntity, float promptDuration = 2f) {
			this.clickedEntity = clickedEntity;
			this.promptDuration = promptDuration;

			// The timeline is resolved once, at construction. If MatchQueues is absent,
			// FindOrThrow fails when the command is created, not when it runs.
			var matchTimelines = Finder.FindOrThrow<MatchQueues>();
			trueTimeline = matchTimelines.GetSelectionTimeline();
		}

		protected override IEnumerator execute() {
			LocalizableText failureLocKey = FindFailFeedbackReason();

			if(failureLocKey != null) {
				yield return CommandUtil.Execute(new DisplayFailFeedback(new FailFeedback(failureLocKey), promptDuration));
			}
		}

		private LocalizableText FindFailFeedbackReason() {
			LocalizableText reason = null;

			// Entities that are not introduced, are not cards, or are outside the main phase get
			// no reason. So do cards whose parent is neither hand nor field.
			if(clickedEntity.Introduced && EntityUtil.IsCard(clickedEntity) && trueTimeline.CurrentPhase == phoenix.enums.Phases.MainPhase) {
				if(EntityUtil.IsHand(clickedEntity.Parent)) {
					reason = FindPlayerHasInsufficientInfluence();
				} else if(EntityUtil.IsField(clickedEntity.Parent)) {
					reason = FindCannotAttackAgainWithValidUnit();
				}
			}

			return reason;
		}

		private LocalizableText FindPlayerHasInsufficientInfluence() {
			LocalizableText reason = null;

			var playerMana = trueTimeline.Entities.Player1.Player.TryGetOne<PlayerMana>();
			if(playerMana != null) {
				var cardCost = clickedEntity.TryGetOne<CardCostData>();
				if(cardCost != null) {
					// Example: with 5 current mana and a card costing 3, the influence check alone
					// decides. With 2 mana the cost check fails and no reason is given.
					if(playerMana.Current != null) {
						// This indicates a lack of influence.
						// (If a lack of skulduggery were the cause, then the cost portion comes first, and the influence attribution fails.)
						if(playerMana.Current.Value >= cardCost.Cost && !playerMana.HasEnoughInfluence(cardCost.ManaCost)) {
							reason = new LocalizableText(CannotPayInfluence);
						}
					}
				}
			}

			return reason;
		}

		private LocalizableText FindCannotAttackAgainWithValidUnit() {
			LocalizableText reason = null;

			var playmatData = trueTimeline.Entities.Playmat.TryGetOne<PlaymatData>();

			// Only Player1's cards in main phase number 2 get this reason.
			if(playmatData != null && playmatData.MainPhaseNumber == 2 && clickedEntity.OwningPlayerID == trueTimeline.Player1) {
				reason = new LocalizableText(UnitsAttackTogether);
			}

			return reason;
		}
	}
}
