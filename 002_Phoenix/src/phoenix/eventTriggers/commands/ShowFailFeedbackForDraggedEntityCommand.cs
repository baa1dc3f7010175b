/*
 * Finds a reason a drag onto targetEntity may have failed and shows a timed fail-feedback prompt
 * for it. FindFailFeedbackReason reads the selection timeline and the local Selection when the
 * command runs. It tests three cases in order: the target is Player2's player, the target has
 * Flying, or the target sits on Player1's field. Only the first case that matches is examined
 * further. A null reason means no prompt is shown.
 */
using System;
using System.Collections;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.localization;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.advancedCampaign;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.match;
using phoenix.match.data;
using phoenix.match.delorean;
using phoenix.match.selection;
using phoenix.platform;

namespace phoenix.eventTriggers.commands {
	class ShowFailFeedbackForDraggedEntityCommand : Command {
		private const string CannotAttackPlayerWithAvatarWeapon = "com.sylevia.phoenix.data.tutorial.GeneralFailFeedbackActions.CannotAttackPlayerWithAvatarWeapon";
		private const string CannotDragAtackerTap = "com.sylevia.phoenix.data.tutorial.GeneralFailFeedbackActions.CannotDragAttacker.tap";
		private const string CannotDragAtackerClick = "com.sylevia.phoenix.data.tutorial.GeneralFailFeedbackActions.CannotDragAttacker.click";
		private const string CannotBlockFlyerWithNonFlyer = "tut.Fail.2.EnemyTurn5.BlockFlyer";

		private readonly EntityComponent targetEntity;
		private readonly float promptDurationSecs;

		public ShowFailFeedbackForDraggedEntityCommand(EntityComponent targetEntity, float promptDurationSecs = 2f) {
			// Rejected here because every branch of FindFailFeedbackReason dereferences the
			// target.
			if(targetEntity == null) {
				throw new ArgumentNullException("targetEntity");
			}
			this.targetEntity = targetEntity;
			this.promptDurationSecs = promptDurationSecs;
		}

		protected override IEnumerator execute() {
			LocalizableText failureLocKey = FindFailFeedbackReason();

			if(failureLocKey != null) {
				yield return CommandUtil.Execute(new DisplayFailFeedback(failureLocKey, promptDurationSecs));
			}
		}

		private LocalizableText FindFailFeedbackReason() {
			var matchTimelines = Finder.FindOrThrow<MatchQueues>();

			var trueTimeline = matchTimelines.GetSelectionTimeline();
			
			var localSelection = Finder.FindOrThrow<solnerex.core.match.selection.Selection>();

			LocalizableText reason = null;

			HangerData hangerData;
			// Find out if user attempted to damage avatar with his own weapon because the avatar is not an attackable target.
			if(targetEntity.EntityID == trueTimeline.Entities.Player2.Player.EntityID && localSelection.CurrentChoice != null && localSelection.CurrentChoice.Parent != null) {
				var action = localSelection.CurrentChoice.Parent as IActionSelection;
				if(action != null && action.SelectedAbility == SelectionConstants.RelicAttackUnitsAbility) {
					reason = new LocalizableText(CannotAttackPlayerWithAvatarWeapon);
				}
			}
			// Find out if user tried to drag a non-flying minion to block a flying enemy minion.
			else if(targetEntity.TryGetOne<HangerData>(out hangerData) && hangerData.Keywords.Contains(Keywords.Flying) && localSelection.CurrentChoice != null) {
				var action = localSelection.CurrentChoice.Parent as IActionSelection;
				if(action != null && action.SelectedAbility == SelectionConstants.BlockAbility) {
					var entityListSelection = action.Parent as IEntityListSelection;
					if(entityListSelection != null) {
						// The first earlier selection in the enclosing entity list is taken as the
						// attacker. If there is none, no reason is given.
						EntityID attacker = entityListSelection.PreviousSelections.FirstOrDefault();
						if(attacker != null) {
							EntityComponent attackerEntity = trueTimeline.Entities[attacker];
							// GetOne is used here rather than TryGetOne, so this entity is
							// expected to carry HangerData. The reason is set only when it lacks
							// Flying.
							if(!attackerEntity.GetOne<HangerData>().Keywords.Contains(Keywords.Flying)) {
								reason = new LocalizableText(CannotBlockFlyerWithNonFlyer);
							}
						}
					}
				}
			}
			else if(targetEntity.Parent != null && targetEntity.Parent.EntityID == trueTimeline.Entities.Player1.Field.EntityID) {
				var advancedCampasignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
				// The prompt is given only in a tutorial match and only while Player1 is the
				// active player. Otherwise a drag from the field yields no reason.
				bool isActivePlayer = trueTimeline.ActivePlayer == trueTimeline.Player1;

				if(advancedCampasignProvider.InTutorialMatch && isActivePlayer) {
					UnityEngine.Debug.Log("Tutorial incomplete, show fail-feedback for dragging attackers.");

					// Tap wording is used on mobile platforms and click wording elsewhere.
					string locKey = PhoenixPlatformUtil.CurrentPlatformIsMobile ? CannotDragAtackerTap : CannotDragAtackerClick;
					reason = new LocalizableText(locKey);
				}
			}

			return reason;
		}
	}
}
