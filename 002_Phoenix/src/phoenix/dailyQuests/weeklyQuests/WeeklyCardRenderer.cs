/*
 * Sets the weekly card's animator states and grayscale from its availability and progress each
 * time its data version changes. An available card plays the in-progress state with no gray. An
 * unavailable card locks with full gray while progress is below max, or takes the second lock
 * state once it is maxed. The gain-card trigger fires when the provider flags an earned card.
 */
using phoenix.campaign;
using phoenix.data.basic;
using phoenix.dailyQuests;
using UnityEngine;

namespace phoenix.dailyQuests.weeklyQuests
{
	internal sealed class WeeklyCardRenderer : VersionedSubscriber<IsAvailableData>
	{
		private const string ANIM_LOCK1 = "Locked-1";
		private const string ANIM_LOCK2 = "Locked-2";
		private const string ANIM_IN_PROGRESS = "InProgress";

		private const string ANIM_GAIN_CARD = "GainCard";

		[UnityEngine.SerializeField]
		private Animator weeklyCardRootAnim = default(Animator);

		private WeeklyCardProvider weeklyCardProvider;

		protected override void start()
		{
			solnerex.core.Finder.FindOrThrow(out weeklyCardProvider);
		}

		protected override void dirtyUpdate()
		{
			if (model.IsAvailable)
			{
				// Not locked, but weekly nation is in progress
				weeklyCardRootAnim.SetBool(ANIM_IN_PROGRESS, true);
				gameObject.GetComponent<AnimateGrayscale>().Gray = 0.0f;
			}
			else
			{
				BasicProgress progress = model.GetOne<BasicProgress>();

				if (progress.Current < progress.Max)
				{
					weeklyCardRootAnim.SetBool(ANIM_LOCK1, true);
					gameObject.GetComponent<AnimateGrayscale>().Gray = 1.0f;
				}
				else
				{
					// the current nation is max level and not available so its done and waiting
					weeklyCardRootAnim.SetBool(ANIM_LOCK2, true);
				}
			}

			// need to display gained card
			if (model.IsAvailable && weeklyCardProvider.DisplayEarnedCard)
			{
				// Clearing the flag first makes the gain animation play once per flag, even if the
				// data changes again.
				weeklyCardProvider.DisplayEarnedCard = false;
				weeklyCardRootAnim.SetTrigger(ANIM_GAIN_CARD);
			}
		}
	}
}
