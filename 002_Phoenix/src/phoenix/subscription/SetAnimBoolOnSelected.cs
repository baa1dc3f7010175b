/*
 * On each dirty update of the SelectedData subscription, sets the Animator bool named by boolName,
 * default Expand, to changedValue; the selection itself is never read.
 */
using solnerex.core.data;
using UnityEngine;

namespace phoenix.subscription
{
	[RequireComponent(typeof (Animator))]
	internal sealed class SetAnimBoolOnSelected : VersionedSubscriber<SelectedData>
	{
		[SerializeField]
		private string boolName = "Expand";

		[SerializeField]
		private bool changedValue;

		protected override void dirtyUpdate()
		{
			base.GetComponent<Animator>().SetBool(this.boolName, this.changedValue);
		}
	}
}
