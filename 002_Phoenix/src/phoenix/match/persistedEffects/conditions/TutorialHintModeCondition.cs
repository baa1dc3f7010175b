/*
 * Lets a persisted effect apply only while the scene's TutorialHintMode reports the configured
 * mode; the entity and configuration passed to Applies are not used.
 */
using solnerex.core;
using solnerex.core.match;
using phoenix.match.layout;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.match.persistedEffects.conditions
{
	public sealed class TutorialHintModeCondition : EffectCondition
	{
		[SerializeField]
		[Tooltip("Which tutorial hint mode this condition should apply for.")]
		private string mode = string.Empty;

		private TutorialHintMode tutorialHintMode;

		void Start()
		{
			// Resolved in Start, so Applies must not run before this component's Start.
			Finder.FindOrThrow<TutorialHintMode>(out tutorialHintMode);
		}

		public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
		{
			return tutorialHintMode.IsInMode(mode);
		}
	}
}
