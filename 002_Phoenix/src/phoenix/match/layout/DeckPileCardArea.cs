using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.match.layout
{
	/// <summary>
	/// A deck pile area that shows its first introduced, at-rest card at RevealedLocation once that
	/// card stays the same across frames.
	/// </summary>
	public sealed class DeckPileCardArea : CardArea
	{
		[SerializeField] private Transform RevealedLocation;
		private AnimationMatchData match;

		private DataComposition lastFrameIntroduced;
		private DataComposition lastIntroduced;

		protected override void start()
		{
			match = AnimationMatchData.Find();
		}

		private void Update()
		{
			// Keeps the pick from before this frame's layout pass, so updateCards can tell whether
			// its choice has held over a frame.
			lastFrameIntroduced = lastIntroduced;
		}

		protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			base.updateCards(cards);

			// With no area cards, nothing beyond the base update happens and both picks keep their
			// old values.
			if(areaCards != null)
			{
				var revealPosition = new GlobalTransform(RevealedLocation);

				// Reset first, so a pile with no qualifying card clears the pick and nothing is
				// revealed.
				lastIntroduced = null;

				for(int areaIndex = 0; areaIndex < areaCards.Count; areaIndex++)
				{
					var card = areaCards[areaIndex];
					// The cast throws InvalidCastException if the configuration is not a
					// PhoenixConfiguration.
					var cardConfiguration = (PhoenixConfiguration)getConfig(cards, card);
					if(card.GetOne<EntityComponent>().Introduced && cardConfiguration.MotionData.AtRest)
					{
						lastIntroduced = card;
						// Only the first qualifying card in area order is picked.
						break;
					}
				}

				// We want deck pile cards to reveal if we're in the gameplay loop and the deck pile card we're trying to reveal is
				// the same as last introduced. We know it's revealing if it was the last introduced and the phase here is gameplay.
				if(lastIntroduced != null &&
				   match.CurrentPhase != phoenix.enums.Phases.StartGame &&
				   lastFrameIntroduced == lastIntroduced)
				{
					setVisibility(cards, lastIntroduced, revealPosition, ShowCards);
				}
			}
		}
	}
}
