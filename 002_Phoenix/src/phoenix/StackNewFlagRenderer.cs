/*
 * Drives an animator bool that marks a card stack as new. The component's version is the base
 * version plus the shared collection's version. It also re-evaluates when LocalCollectionViewState
 * reports a changed seen count for this stack's archetype. The flag is on when the player has seen
 * fewer copies than the stack holds, unless the seen count has reached the suppression cap or the
 * card is free mana with suppression enabled. The component destroys itself when there is no
 * LocalCollectionViewState, or when it is limited to collection stacks and the stack comes from
 * elsewhere.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.archetypes;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.Shop;
using phoenix.deckEditor;
using UnityEngine.Events;
using solnerex.core.collection;

namespace phoenix
{
	public sealed class StackNewFlagRenderer : VersionedSubscriber<ArchetypeStack>
	{
		[SerializeField] private Animator animator;
		[SerializeField] private string animBoolParam = "isNew";
		[SerializeField] private bool inCollectionOnly = true;
		/// <summary>
		/// A value of zero or below turns off the cap.
		/// </summary>
		[SerializeField] private int suppressAfterMaximum = 4;
		[SerializeField] private bool suppressForBasicMana = true;
		
		private LocalCollectionViewState localCollectionViewState;
		private Collection collection;

		protected override void start()
		{
			base.start();
			localCollectionViewState = LocalCollectionViewState.Instance;
			if( localCollectionViewState == null )
			{
				UnityEngine.Debug.Log( this + " is self-destructing because there is no LocalCollectionViewState to communicate with.");
				Destroy( this );
				return;
			}
			collection = Finder.FindOrThrow<Collection>();

			if( animator == null )
			{
				animator = GetComponent<Animator>();
			}
			
			localCollectionViewState.OnSeenOwnedCountChanged.AddListener(onSeenOwnedCountChanged);
		}

		protected override void onDestroy()
		{
			base.onDestroy();
			if( localCollectionViewState != null )
			{
				localCollectionViewState.OnSeenOwnedCountChanged.RemoveListener(onSeenOwnedCountChanged);
			}
		}
	
		/// <summary>
		/// The sum means a change in either the model or the collection alters the value.
		/// </summary>
		protected override ulong version { get { return base.version + collection.Version; } }
		
		protected override void dirtyUpdate()
		{
			if( inCollectionOnly )
			{
				if( model.StacksSource == null || model.StacksSource.Source != ArchetypeSourceData.Sources.Collection )
				{
					Destroy(this);
					return;
				}
			}
			
			var howShouldThisFlagBe = false;
			int seenCount = localCollectionViewState.GetOwnedCountLastSeenByPlayer(model.Archetype.ArchetypeID);
			// Seen 2 with a count of 3 and a cap of 4 turns the flag on. Seen 4 with a count of 6
			// keeps it off because the cap is reached.
			if( seenCount < model.Count )
			{
				if( suppressAfterMaximum <= 0 || seenCount < suppressAfterMaximum )
				{
					if( !suppressForBasicMana || ! model.Archetype.CardTypeData.IsFreeMana )
					{
						howShouldThisFlagBe = true;
					}
				}
			}
			
			animator.SetBool( animBoolParam, howShouldThisFlagBe );
		}
		
		private void onSeenOwnedCountChanged( ArchetypeID archID )
		{
			// Ignores changes to other archetypes.
			if( archID == model.Archetype.ArchetypeID )
			{
				dirtyUpdate();
			}
		}
	}
}
