/*
 * Hint renderers register and unregister themselves, and a renderer already registered is not
 * added twice. Each frame, Update needs the Selection, the match queues and a selection timeline.
 * It copies the current choice's available and previous entity IDs into sets and then sets every
 * renderer's hint and strength. The ID sets and the entity list are fields that are cleared and
 * refilled each frame.
 */
using System.Collections.Generic;
using phoenix.cards.renderComponents;
using phoenix.match.delorean;
using phoenix.util;
using proto.match.enums;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using UnityEngine;

namespace phoenix.match.selection
{
	/// Gives each registered hint renderer, every frame, the hint the current selection makes of its entities: to select,
	/// to unselect or none (SelectionUtil.HintFor) and how good a target (SelectionUtil.HintStrength); a renderer of
	/// several entities shows the most important of their hints.
	internal class Hinter : MonoBehaviour
	{
		private readonly List<AnimateHintState> hinters = new List<AnimateHintState>();
		private readonly List<EntityComponent> entities = new List<EntityComponent>();
		private readonly HashSet<EntityID> available = new HashSet<EntityID>();
		private readonly HashSet<EntityID> previous = new HashSet<EntityID>();

		public void RegisterHinter( AnimateHintState hinter )
		{
			if( !hinters.Contains( hinter ) )
			{
				hinters.Add( hinter );
			}
		}

		public void UnregisterHinter( AnimateHintState hinter )
		{
			hinters.Remove( hinter );
		}

		private void Update()
		{
			Selection selection;
			MatchQueues queues;
			// When any of these is missing, or no renderer is registered, the renderers are left
			// untouched and keep the hints they were last given.
			if( hinters.Count == 0 || !Finder.TryFind( out selection ) || !Finder.TryFind( out queues ) )
			{
				return;
			}
			SelectionTimeline timeline = queues.GetSelectionTimeline();
			if( timeline == null )
			{
				return;
			}

			// The sets stay empty when the current choice is not an entity list selection, so
			// every entity is then hinted against empty sets.
			available.Clear();
			previous.Clear();
			var choice = selection.CurrentChoice as IEntityListSelection;
			if( choice != null )
			{
				available.UnionWith( choice.AvailableSelections );
				previous.UnionWith( choice.PreviousSelections );
			}
			var attackEffects = AnimationMatchData.Find().AttackEffects;

			foreach( AnimateHintState hinter in hinters )
			{
				entities.Clear();
				hinter.GetEntities( entities );
				// The search starts at NONE. An entity replaces the current best only if its hint
				// compares higher, or if the hints are equal and its strength compares higher. For
				// example, two entities both hinted the same, the first weak and the second
				// strong, give the strong one. On a full tie the earlier entity wins.
				MatchHint hint = MatchHint.NONE;
				TargetStrength strength = TargetStrength.NONE;
				foreach( EntityComponent entity in entities )
				{
					// Null entries are skipped. A renderer whose entities are all null gets NONE
					// for both hint and strength.
					if( entity == null )
					{
						continue;
					}
					MatchHint entityHint = SelectionUtil.HintFor( entity.EntityID, selection, available, previous, attackEffects, timeline );
					TargetStrength entityStrength = SelectionUtil.HintStrength( entity.EntityID, selection.CurrentChoice, available );
					if( entityHint.Compare( hint ) > 0 || ( entityHint == hint && entityStrength.Compare( strength ) > 0 ) )
					{
						hint = entityHint;
						strength = entityStrength;
					}
				}
				hinter.HintType = hint;
				hinter.HintStrength = strength;
			}
		}
	}
}
