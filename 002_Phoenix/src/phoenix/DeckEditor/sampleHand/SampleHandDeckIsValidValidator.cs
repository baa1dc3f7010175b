/*
 * Reports whether the in-progress deck passes the sample hand validator for the scene's selected
 * mode, caching the result for each in-progress version.
 */
using phoenix.data.deck;
using phoenix.data.deck.validation;
using UnityEngine;
using solnerex.core.ui;

namespace phoenix.DeckEditor.sampleHand
{
	public class SampleHandDeckIsValidValidator : MonoBehaviour, ISelectableValidator
	{
		DeckEditScene editScene;
		DeckValidator sampleHandDeckValidator;

		bool deckIsValid;
		ulong cachedEditSceneVersion;

		void Start()
		{
			editScene = solnerex.core.Finder.FindOrThrow<DeckEditScene>();
			sampleHandDeckValidator = DeckValidationFactory.GetSampleHandValidator(editScene.SelectedMode);
		}

		public bool Validate()
		{
			// Validation runs only when the in-progress version differs from the cached one;
			// otherwise the cached result is returned.
			if (editScene != null && editScene.Model.InProgressVersion != cachedEditSceneVersion)
			{
				cachedEditSceneVersion = editScene.Model.InProgressVersion;
				deckIsValid = sampleHandDeckValidator.Validate(editScene.Model.InProgressPiles);
			}

			return deckIsValid;
		}
	}
}
