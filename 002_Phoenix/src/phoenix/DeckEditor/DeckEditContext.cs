/*
 * Per-session deck editor state: IsNewDeck is fixed at construction, Complete sets Completed and
 * the skip flag together, and Reset clears both, as ValidateDeckBuilderExit does after a denied
 * exit.
 */
using solnerex.core.data.composition;

namespace phoenix.DeckEditor
{
	public class DeckEditContext : DataComponent
	{
		public readonly bool IsNewDeck;

		public DeckEditContext(bool isNewDeck)
		{
			IsNewDeck = isNewDeck;
		}

		public bool Completed { get; private set; }
		public bool ForceSkipSceneChangeEndorsement { get; private set; }

		public void Reset()
		{
			ForceSkipSceneChangeEndorsement = false;
			Completed = false;
		}

		public void Complete(bool forceSkipSceneChangeEndorsement)
		{
			Completed = true;
			ForceSkipSceneChangeEndorsement = forceSkipSceneChangeEndorsement;
		}
	}
}
