/*
 * Base for components that release the BlockingAnimation on the same object, either at once or
 * after unblockWaitTime seconds, depending on what the subclass's unblockImmediately returns when
 * the event fires.
 */
using System.Collections;
using UnityEngine;

namespace phoenix.advancedCampaign
{
	public abstract class UnblockAnimationNowOrWait : MonoBehaviour
	{
	    [SerializeField] private float unblockWaitTime = 2;

		public void Event_UnblockNowOrAfterWait()
		{
			if (unblockImmediately())
			{
				GetComponent<BlockingAnimation>().UnblockAnimation();
			}
			else
			{
				StartCoroutine(unblockAfterWait());
			}
		}

		protected abstract bool unblockImmediately();

		private IEnumerator unblockAfterWait()
		{
			yield return new WaitForSeconds(unblockWaitTime);

			GetComponent<BlockingAnimation>().UnblockAnimation();
		}
	}
}
