using solnerex.core.deck;
using phoenix.cards.renderComponents;

namespace phoenix.cards.renderComponents
{
	/// <summary>
	/// Disable deck name frame, if no name is provided via DeckComponent.
	/// </summary>
    sealed class DisableDeckNameFrame : VersionedSubscriber<DeckComponent>
    {
		protected override void dirtyUpdate() {
			// Null and empty names both hide the frame.
			gameObject.SetActive( !string.IsNullOrEmpty( Model.Name ) );
		}
    }
}
