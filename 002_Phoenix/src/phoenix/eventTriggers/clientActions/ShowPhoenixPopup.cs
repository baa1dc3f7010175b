/*
 * Client action data for a tutorial popup, filled from the JSON keys text, location,
 * additionalHighlights and delay. ShowPhoenixPopupCommand uses the highlights as a hint mode name
 * and waits Delay seconds before showing the text.
 */
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;
using JsonFx.Json;
using solnerex.core.localization;

namespace phoenix.eventTriggers.clientActions
{
	public class ShowPhoenixPopup : ClientAction
	{
		[JsonName("text")]
		public LocalizableText Text;

		[JsonName("location")]
		public string Location;

		[JsonName("additionalHighlights")]
		public string AdditionalHighlights;

		[JsonName("delay")]
		public float Delay;

		public ShowPhoenixPopup(LocalizableText text, string location, string additionalHighlights, float delay)
		{
			Text = text;
			Location = location;
			AdditionalHighlights = additionalHighlights;
			Delay = delay;
		}
	}
}
