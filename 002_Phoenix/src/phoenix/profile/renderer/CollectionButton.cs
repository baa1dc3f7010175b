/*
 * Steps the displayed collection set forward or back, depending on Increment, keeping DisplayedSet
 * within 0 to MaxSetIndexToDisplay. It disables itself at the matching end and hides entirely when
 * there is only one set.
 */
using UnityEngine;
using UnityEngine.UI;


namespace phoenix.profile.renderer
{
	[RequireComponent(typeof(Button))]
	internal sealed class CollectionButton :
		VersionedSubscriber<CollectionProgressData>
	{
		private Button button;

		public bool Increment;

		protected override void start()
		{
			base.start ();

			this.button = GetComponent<Button>();
		}

		public void IncrementSet()
		{
			if(Model.DisplayedSet+1 <= Model.MaxSetIndexToDisplay)
			{
				Model.DisplayedSet++;
			}
		}

		public void DecrementSet()
		{
			if(Model.DisplayedSet-1 >= 0)
			{
				Model.DisplayedSet--;
			}
		}

		protected override void dirtyUpdate()
		{
			button.interactable = true;

			// && binds tighter than ||. For example, with MaxSetIndexToDisplay 3 and DisplayedSet
			// 3, only the Increment button is disabled.
			if(this.Increment && Model.DisplayedSet == Model.MaxSetIndexToDisplay ||
				!this.Increment && Model.DisplayedSet == 0)
			{
				button.interactable = false;
			}

			// MaxSetIndexToDisplay 0 means a single set, so there is nothing to page through.
			gameObject.SetActive(Model.MaxSetIndexToDisplay > 0);
		}
	}
}
