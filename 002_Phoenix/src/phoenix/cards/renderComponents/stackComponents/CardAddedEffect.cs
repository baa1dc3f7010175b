/*
 * Fires OnCardAdded when the deck count for this stack's archetype goes up. At start it destroys
 * itself if no DeckEditScene is found. A model change resets the baseline, so the next dirtyUpdate
 * only records the count and does not fire.
 */
using solnerex.core;
using phoenix.deckEditor;

using UnityEngine;
using UnityEngine.Events;

namespace phoenix.cards.renderComponents.stackComponents
{
	/// <summary>
	/// Fires an event when a card of this stack is added to the deck.
	/// </summary>
	public sealed class CardAddedEffect : VersionedSubscriber<ArchetypeStack>
	{
		protected override void start()
		{
			base.start();

			if( !Finder.TryFind( out deckEditScene ) )
			{
				Destroy( this );
			}
		}

		protected override void modelChanged()
		{
			if( deckEditScene != null )
			{
				cachedDeckCount = 0;
				initialCountSet = false;

				remaining = deckEditScene.Model.RemainingStacks;
			}
		}

		protected override void dirtyUpdate()
		{
			if( deckEditScene != null )
			{
				int count;
				// An archetype missing from the deck leaves count at 0.
				deckEditScene.Model.Deck.CardCounts.TryGetValue( Model.Archetype.ArchetypeID, out count );
				// Example: the baseline is 1 and the count becomes 2, so the event fires once. A
				// drop to 1 updates the baseline without firing.
				if( initialCountSet && count > cachedDeckCount )
				{
					OnCardAdded.Invoke();
				}

				cachedDeckCount = count;
				initialCountSet = true;
			}
		}

		protected override ulong version
		{
			get
			{
				// Adds the remaining-stacks counters to the base version, so deck edits reflected
				// in those counters change the version even when the stack itself has not changed.
				return base.version + (ulong)(remaining == null ? 0 : remaining.CountsVersion + remaining.StacksVersion);
			}
		}

		[SerializeField]
		private UnityEvent OnCardAdded;

		private int cachedDeckCount;

		private DeckEditScene deckEditScene;

		private RemainingStacks remaining;

		private bool initialCountSet;
	}
}
