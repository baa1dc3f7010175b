/*
 * Collects the entity IDs a press on some entities can select. This covers the entity itself,
 * stack effects that target it, targetless stack entries controlled by a pressed player, and
 * offered children. A second pass collects entities already chosen earlier in the selection. Both
 * passes append to a list owned by the caller and read the choice as an entity-list selection; any
 * other kind of choice adds nothing.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.match.data;
using phoenix.match.delorean;
using phoenix.util;

namespace phoenix.match.selection.input
{
	public static class SelectableEntities
	{
		/// <summary>
		/// Scratch buffers shared across calls. Each one is cleared after its loop, so it is empty
		/// between calls.
		/// </summary>
		internal static List<EntityID> targetlessEntities = new List<EntityID>();
		internal static List<EntityID> targetingEffects = new List<EntityID>();

		public static void GetSelectableEntities( IList<EntityID> selectableEntities, IEnumerable<EntityComponent> entities, ISelectionNode choice )
		{
			foreach( EntityComponent entity in entities )
			{
				GetSelectableEntities( selectableEntities, entity, choice );
			}
		}


		public static void GetSelectableEntities( IList<EntityID> selectableEntities, EntityComponent entity, ISelectionNode choice )
		{
			SelectionTimeline selectionTimeline = MatchQueues.Find().GetSelectionTimeline();
			// Without a selection timeline, nothing is added.
			if (selectionTimeline == null)
			{
				return;
			}

			IEntityListSelection entityListSelection = choice as IEntityListSelection;

			if (entityListSelection != null && entity != null && selectionTimeline.StackEffects != null)
			{
				// The pressed entity is added only if the current choice offers it.
				if (entityListSelection.AvailableSelections.Contains(entity.EntityID))
				{
					selectableEntities.Add(entity.EntityID);
				}

				// "You may not target a revealed card"
				if (entity.Has<RevealedCardData>())
				{
					// Revealed cards add no targeting effects, targetless entries or children.
					return;
				}
				
				// Of the effects found that target this entity, only those offered and still on
				// the stack are added.
				selectionTimeline.StackEffects.GetTargetingEntitiesRecursive( entity.EntityID, targetingEffects );
				foreach (EntityID targetingEntity in targetingEffects)
				{
					if( entityListSelection.AvailableSelections.Contains(targetingEntity) &&
							EntityUtil.IsStack(selectionTimeline.Entities[targetingEntity].Parent))
					{
						selectableEntities.Add(targetingEntity);
					}
				}
				targetingEffects.Clear();

				// For a player, targetless stack entries are added when they are offered and that
				// player controls them.
				if( entity.IsPlayer() )
				{
					selectionTimeline.StackEffects.GetTargetlessStackEntries( targetlessEntities );
					foreach( EntityID targetless in targetlessEntities )
					{
						if( entityListSelection.AvailableSelections.Contains( targetless ) &&
							selectionTimeline.Entities[targetless].GetOne<EntityInPlayData>().ControllingPlayer == entity.EntityID )
						{
							selectableEntities.Add( targetless );
						}
					}
					targetlessEntities.Clear();
				}

				// Finally adds the children that are in the offered selections.
				SelectionUtil.GetChildIntersection(selectableEntities, entity, entityListSelection.AvailableSelections);
			}
		}

		public static void GetUnselectableEntities(IList<EntityID> selectableEntities, IEnumerable<EntityComponent> entities, ISelectionNode choice)
		{
			foreach (EntityComponent entity in entities)
			{
				GetUnselectableEntities(selectableEntities, entity, choice);
			}
		}

		public static void GetUnselectableEntities( IList<EntityID> selectableEntities, EntityComponent entity, ISelectionNode choice )
		{
			IEntityListSelection entityListSelection = choice as IEntityListSelection;
			if( entityListSelection != null && entity != null )
			{
				// Adds to the same list as the selectable pass. A press on something already
				// chosen therefore also counts as a hit.
				if( entityListSelection.PreviousSelections.Contains( entity.EntityID ) )
				{
					selectableEntities.Add( entity.EntityID );
				}
				SelectionUtil.GetChildIntersection( selectableEntities, entity, entityListSelection.GetAllPriorSelections() );
			}
		}


	}
}
