using UnityEngine;

using phoenix.commerce.renderers;

namespace phoenix.commerce
{
	/// <summary>
	/// Componenet that trigger animations based on changes in an archetype's pending commerce data
	/// </summary>
	public class CardBuySellVFX: Subscriber<PendingCommerceData>
	{
		[SerializeField]
		private string createCardParameter = "CardCreate";

		[SerializeField]
		private string destroyCardParameter = "CardDestroy";

		[SerializeField]
		private string cancelAnimationParameter = "CancelAnimation";

		[SerializeField]
		private Animator[] animators;

		[SerializeField]
		private GameObject buySellCardLocator;

		[SerializeField]
		private UpdateOwnedCountFromAnim labelToUpdatePostAnim;

		//used to verify if the model is changing between deltas
		private int lastKnownDelta;

		/// <summary>
		/// When a new model is assigned, forget the last knon delta
		/// </summary>
		protected override void modelChanged()
		{
			// Resetting to zero means a new model with a nonzero delta animates on the next
			// update.
			lastKnownDelta = 0;
		}

		/// <summary>
		/// If we have a model and it's value has changed, decide how to animate and prepare to detect further changes
		/// </summary>
		protected override void update()
		{
			// Nothing fires while there is no model or the delta is unchanged.
			if(model != null && lastKnownDelta != model.PendingDelta)
			{
				// Only direction matters: 2 to 1 destroys, 0 to 1 creates, and a jump from 0 to 3
				// still fires one trigger.
				if(lastKnownDelta > model.PendingDelta)
				{
					AnimateDestroyCard();
				}
				else if(lastKnownDelta < model.PendingDelta)
				{
					AnimateCreateCard();
				}

				// Stored after animating so each change triggers exactly once.
				lastKnownDelta = model.PendingDelta;
			}
		}

		/// <summary>
		/// Perform animation using the card destroy parameter on our animator
		/// </summary>
		private void AnimateDestroyCard()
		{
			foreach (var animator in animators)
			{
				animator.SetTrigger(destroyCardParameter);
			}
		}

		/// <summary>
		/// Perform animation using the card creatw parameter on our animatro
		/// </summary>
		private void AnimateCreateCard()
		{
			foreach (var animator in animators)
			{
				animator.SetTrigger(createCardParameter);
			}
		}

		/// <summary>
		/// cancels any in-progress animation.
		/// </summary>
		public void CancelAnimation()
		{
			foreach (var animator in animators)
			{
				animator.SetTrigger(cancelAnimationParameter);
				//update text immediately when cancelling in case we're still displying the reveal or dissove
				Event_UpdateCountLabel();
			}
		}

		//animation events
		public void Event_PositionCardForBuyReveal()
		{
			//turn the locator on
			buySellCardLocator.SetActive(true);
		}

		/// <summary>
		/// Like the reveal event above, this is invoked by name from animation clips, so renaming
		/// it breaks them.
		/// </summary>
		public void Event_PositionCardForBuyFinished()
		{
			//turn the locator off
			buySellCardLocator.SetActive(false);
		}

		/// <summary>
		/// Forces an update of the labek;
		/// </summary>
		public void Event_UpdateCountLabel()
		{
			//set the update label post anim to not wait for anim snd call update on it.
			labelToUpdatePostAnim.Event_SetWaitingForAnimToFinish(false);
			// The wait flag is cleared first so the label updates now instead of after an
			// animation.
			labelToUpdatePostAnim.UpdateLabel();
		}
	}
}
