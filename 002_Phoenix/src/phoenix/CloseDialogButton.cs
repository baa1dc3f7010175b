/*
 * Hides or destroys a dialog from a button. CloseDialog hands a coroutine to CommandUtil.Execute,
 * which first waits on an optional blocking animation and then removes the dialog.
 */
using System.Collections;
using solnerex.core.commands;
using phoenix.animation;
using UnityEngine;

namespace phoenix
{
	public class CloseDialogButton : MonoBehaviour
	{
		[SerializeField] private GameObject Dialog;
		[SerializeField] private bool DestroyDialog;
		[SerializeField] private TriggeredBlockingAnimation blockingAnim;

		private bool closing;
		
		public void CloseDialog()
		{
			CommandUtil.Execute(closeDialog());
		}

		private IEnumerator closeDialog()
		{
			// A second click while the first close is still waiting on the animation is dropped.
			if(this.closing)
			{
				yield break;
			}

			this.closing = true;

			if (this.blockingAnim != null)
			{
				yield return this.blockingAnim.TriggerAndBlock();
			}

			if (Dialog != null)
			{
				if (this.DestroyDialog)
				{
					Destroy(Dialog);
				}
				else
				{
					Dialog.SetActive(false);	
				}	
			}

			this.closing = false;
		}
	}
}
