/*
 * Each frame, copies the model's Completed flag into the Animator bool named by completedParam.
 */
using phoenix.dailyQuests.questProviders;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.dailyQuests
{
	internal class QuestProgressAnimation : Subscriber<QuestDeltaData>
	{
		[SerializeField] private Animator anim;
		[SerializeField] private string completedParam = "Completed";
		private int completedHash;

		protected override void start()
		{
			base.start();
			// The parameter name is hashed once so the per-frame SetBool avoids a string lookup.
			completedHash = Animator.StringToHash(completedParam);
		}

		protected override void modelChanged()
		{
			base.modelChanged();
		}

		protected override void update()
		{
			base.update();

			// Before a model arrives, the animator is left untouched.
			if (model != null)
			{
				anim.SetBool(completedHash, model.Completed);
			}
		}
	}
}
