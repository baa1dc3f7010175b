using phoenix.data.basic;
using UnityEngine;

namespace phoenix.renderer.image
{
	public sealed class AnimateWithSprite : VersionedSubscriber<SpriteLookup>
	{
		private Animator animator;
		// this is the property on the animator that we want to set based on the model
		[SerializeField]
		private string animatorProperty = string.Empty;

		protected override void start()
		{
			base.start();

			animator = GetComponent<Animator>();
			// Starts false; this class never sets it back to false once an image has set it true.
			animator.SetBool(animatorProperty, false);
		}

		protected override void modelChanged()
		{
			if (model.Image != null)
			{
				animator.SetBool(animatorProperty, true);
			}
		}

		protected override void dirtyUpdate()
		{
			if (model.Image != null)
			{
				animator.SetBool(animatorProperty, true);
			}
		}
	}
}
