/*
 * After the base layout runs, sets Show and Hintable on at most one card. It scans from the last
 * card to the first and picks the first one that is not already shown, is at rest, and either has
 * no EntityComponent or is not awaiting reconcile in the DeathPredictor.
 */
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.match.animation;
using phoenix.renderer.configData;
using System.Collections.Generic;
using UnityEngine;
using Finder = solnerex.core.Finder;

namespace phoenix.match.layout
{
	public sealed class TopCardArea : CardArea
	{
		private DeathPredictor deathPredictor;

		[Tooltip("Whether the next top card should be rendered if the top card is animating into place.")]
		public bool ShowSubsequentDuringAnimation = true;

		[Tooltip("Whether hinting should be shown on the card being rendered.")]
		public bool ShowHinting = true;

		protected override void start()
		{
			base.start();
			deathPredictor = Finder.FindOrThrow<DeathPredictor>();
		}

		protected override void updateCards(IDictionary<solnerex.core.data.composition.DataComposition, VisibilityConfiguration> cards)
		{
			base.updateCards(cards);

			if(areaCards != null)
			{
				for(int index = areaCards.Count - 1; index >= 0; index--)
				{
					var position = (PhoenixMatchConfiguration)getConfig(cards, areaCards[index]);
					var entity = areaCards[index].TryGetOne<EntityComponent>();
					
					// We want to render if we are the last card, if we can show during animation, or during out EffectWave,
					// since we won't know about out until after the AttackWave.
					if(!position.Show && position.MotionData.AtRest && (entity == null || !deathPredictor.IsWaitingForReconcile(entity)))
					{
						// If ShowSubsequentDuringAnimation is false, only the last card can be
						// shown, yet an earlier pick still stops the scan and stays hidden: with
						// three cards and the last one moving, index 1 is picked and gets Show
						// false.
						position.Show = ShowCards &&
							(ShowSubsequentDuringAnimation || index == areaCards.Count - 1);
						position.Hintable = ShowHinting;
						break;
					}
				}
			}
		}
	}
}
