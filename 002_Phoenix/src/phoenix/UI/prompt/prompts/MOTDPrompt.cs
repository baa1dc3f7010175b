/*
 * Wraps a message of the day as a dismissable prompt. Its data carries the title as a name, the
 * text as a description and the link as UrlData.
 */
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;
using phoenix.data.basic;
using phoenix.login;

namespace phoenix.UI.prompt.prompts
{
    class MOTDPrompt : DismissablePrompt, IPromptWithData
    {
		public DataComposition PromptData { get; private set; }

		public readonly MessageOfTheDay Motd;

		public MOTDPrompt(MessageOfTheDay motd)
		{
			this.Motd = motd;

			// Each "<br>" in the title becomes a newline; the message text is passed unchanged.
			this.PromptData = new DataComposition (new BasicName (Motd.Title.ToString ().Replace ("<br>","\n")), 
				new BasicDescription (Motd.Msg),
				new UrlData (Motd.Link));
		}
	}
}
