/*
 * OK prompt that also carries a URL for further information, kept as a field and added to the
 * prompt data as UrlData.
 */
using solnerex.core.localization;
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;

using phoenix.command;


namespace phoenix.UI.prompt.prompts
{
	public class InfoPrompt : OkPrompt{
		public readonly string InfoUrl;

		public InfoPrompt(LocalizedString shownMessage, string infoUrl, LocalizedString shownTitle = null): base(shownMessage, shownTitle){
			this.InfoUrl = infoUrl;
			PromptData.Add(new phoenix.data.basic.UrlData(InfoUrl));
		}
	}
}
