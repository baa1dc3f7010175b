/*
 * Fires an animator trigger each time the unopened pack count goes up, and never on the first
 * reading.
 */
using solnerex.core.animation;
using UnityEngine;
using phoenix.data.Shop;

namespace phoenix
{
	public sealed class TriggerOnUnopenedPackChange : VersionedSubscriber<UnopenedPackCount>
	{
		[SerializeField] private string triggerParamName = "PackPurchased";
		[SerializeField] private Animator animator;
		
		private int paramHash;
		/// <summary>
		/// Null until the first dirtyUpdate, so the starting count is recorded without firing the
		/// trigger.
		/// </summary>
		private int? lastSeenCount;

		protected override void start()
		{
			base.start();
			paramHash = Animator.StringToHash( triggerParamName );

			if( animator == null )
			{
				Animator thisAnimator = GetComponent<Animator>();
				// The object's own Animator is used only when HasProperty reports the trigger
				// parameter on it.
				if( thisAnimator != null && thisAnimator.HasProperty( paramHash ) )
				{
					animator = thisAnimator;
				}
			}
			
			if( animator == null )
			{
				Debug.LogWarning( "TriggerOnUnopenedPackChange animator is null, removing" );
				Destroy( this );
			}
		}

		protected override void dirtyUpdate()
		{
			// A change from 2 to 3 fires the trigger; a change from 3 to 2 does not.
			if( lastSeenCount != null && lastSeenCount < model.GetCount() )
			{
				animator.SetTrigger(paramHash);
			}
			lastSeenCount = model.GetCount();
		}
	}
}
