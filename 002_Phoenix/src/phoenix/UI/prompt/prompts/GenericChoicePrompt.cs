/*
 * Choice prompt built from a prefab tag whose choices are the button indices; the message, title
 * and buttons are also put into its data composition.
 */
using solnerex.core.localization;

using phoenix.UI.prompt.data;

using System.Linq;

namespace phoenix.UI.prompt.prompts
{
	public class GenericChoicePrompt : ChoicePrefabPrompt<int>{

		public readonly LocalizedString Message;
		public readonly LocalizedString Title;
		public readonly PromptButtonsData ButtonsData;

		/// <summary>
		/// Each button maps to its index, so three buttons give the choices 0, 1 and 2. Message and
		/// title are both dereferenced and must be set.
		/// </summary>
		public GenericChoicePrompt(string prefabTag, LocalizedString message, LocalizedString title, PromptButtonsData buttonsData) : base(prefabTag, buttonsData.Buttons.Select((_, i) => i), null){
			this.Message = message;
			this.Title = title;
			this.ButtonsData = buttonsData;
			this.PromptData = new solnerex.core.data.composition.DataComposition();
			this.PromptData.Add<phoenix.data.basic.BasicDescription>(new phoenix.data.basic.BasicDescription(Message.DisplayText));
			this.PromptData.Add<solnerex.core.data.composition.BasicName>(new global::solnerex.core.data.composition.BasicName(Title.DisplayText));
			this.PromptData.Add<PromptButtonsData>(buttonsData);

		}
		
	}
}
