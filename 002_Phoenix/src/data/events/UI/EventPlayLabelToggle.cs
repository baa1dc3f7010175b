/*
 * Shows the localized play label when the player's deck passes validation and the finish-deck
 * label otherwise, reading the model in dirtyUpdate and writing to the text area found in start.
 */
using solnerex.core.data.composition;
using phoenix;

namespace data.events.UI
{
	public sealed class EventPlayLabelToggle : VersionedSubscriber<EventAvatarData>
	{
        const string LABEL_PLAY = "event.draft.play";
        const string LABEL_DECK = "event.draft.finishdeck";
		FreeTypePluginTextArea label;

        protected override void start()
        {
            label = GetComponent<FreeTypePluginTextArea>();

        }

		protected override void dirtyUpdate()
		{
            DeckValidationData cdvd = this.Model.PlayerDeck.GetOne<DeckValidationData>();
            // Any one of the three checks suffices, so a deck with validation disabled always gets
            // the play label.
            bool valid = (!cdvd.ValidationEnabled || cdvd.ClientValid || cdvd.ValidForEvent);
            label.Text = valid ? L.LT(LABEL_PLAY) : L.LT(LABEL_DECK);
		}
	}
}
