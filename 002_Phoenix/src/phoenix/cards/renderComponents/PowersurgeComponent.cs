/*
 * Base for card renderers that react to the Powersurge keyword. On each model change it caches the
 * entity and CardTextLookup taken from the CardCostData, and match data taken from Finder.
 * hasPowerSurge and doShowCost read only these caches, so their answers reflect the last model
 * change.
 */
using System.Collections.Generic;
using phoenix.data;
using phoenix.bundles;
using UnityEngine;
using phoenix.enums;
using phoenix.match;
using phoenix.cards.renderComponents;
using solnerex.core.match;
using solnerex.core;
using phoenix.match.data;
using phoenix.data.Cards;

namespace phoenix.cards.renderComponents
{
	public abstract class PowersurgeComponent : VersionedSubscriber<CardCostData>
	{
		protected PowersurgeComponent()
		{}

		protected override void modelChanged()
		{
			base.modelChanged();

			Model.TryGetOne( out entity );
			Model.TryGetOne( out textLookup );
			Finder.TryFind( out matchData );
		}

		protected bool doShowCost()
		{
			// Cards without Powersurge always show their cost. A Powersurge card hides its cost
			// unless its entity's parent is the stack, player one's hand or either player's
			// PresentTwo; there it shows only when ManaSurgeCost > 0. If the entity or match data
			// is missing, the cost stays hidden.
			bool result = true;

			if( hasPowerSurge() )
			{
				result = false;

				if( entity != null && matchData != null )
				{
					if( matchData.Entities.Stack == entity.Parent ||
					    matchData.Entities.Player1.Hand == entity.Parent ||
						matchData.Entities.Player1.PresentTwo == entity.Parent ||
						matchData.Entities.Player2.PresentTwo == entity.Parent )
					{
						result = Model.ManaSurgeCost > 0;
					}
				}
			}

			return result;
		}

		protected bool hasPowerSurge()
		{
			return textLookup != null && textLookup.Keywords.HasKeyword( Keywords.Powersurge );
		}

		private EntityComponent entity;
		private CardTextLookup textLookup;
		private AnimationMatchData matchData;
	}
}
