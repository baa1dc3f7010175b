/*
 * Renders one chat message as rich text: an optional coloured sender name, the message, and a
 * small, italic, coloured timestamp. start converts the colour fields to hex once, and the format
 * strings use those hex values. With a TruncatedText component, only the message and date are
 * passed on and no name is shown. Without one, the combined string goes into the Text.
 */
using phoenix.chat.data;
using phoenix.data.social;
using phoenix.UI;
using UnityEngine;
using UnityEngine.UI;


namespace phoenix.projects.phoenix.data.social
{
    [RequireComponent(typeof(Text))]
	internal class ChatMessageView : Subscriber<PhoenixChatMessage>
	{
		[SerializeField]
	    private bool doShow = true;

		[SerializeField]
		private string timeFormat = "h:mm:ss";

		[SerializeField]
		private string dateFormat = "<color=#{0}><size=18><i>({1})</i></size></color>";

		[SerializeField]
		private Color timeStampMessageColor = Color.white;

		[SerializeField]
		private Color systemMessageColor = Color.white;

		[SerializeField]
		[Tooltip("The format in which to render the sender's name.")]
		private string nameFormat = "<color=#{0}>{1}</color> ";

		[SerializeField]
		[Tooltip("The color in which to render the name of the local player.")]
		private Color selfNameColor = Color.white;

		[SerializeField]
		[Tooltip("The color in which to render the name of other players.")]
		private Color otherNameColor = Color.white;

		private string timeStampColorString = string.Empty;
		private string systemMessageColorString = string.Empty;
		private string selfNameColorString = string.Empty;
		private string otherNameColorString = string.Empty;

		protected override void start()
		{
			base.start();

			// ToHtmlStringRGB gives six hex digits and drops alpha. For example, Color.white
			// becomes "FFFFFF".
			timeStampColorString = ColorUtility.ToHtmlStringRGB(timeStampMessageColor);
			systemMessageColorString = ColorUtility.ToHtmlStringRGB(systemMessageColor);
			selfNameColorString = ColorUtility.ToHtmlStringRGB(selfNameColor);
			otherNameColorString = ColorUtility.ToHtmlStringRGB(otherNameColor);
		}

		protected override void modelChanged()
		{
			base.modelChanged();
			updateText();
		}

		private void updateText()
		{
			var truncatedTexture = this.GetComponent<TruncatedText>();
			var dateString = string.Empty;
			var result = string.Empty;
			// Messages with the sender name hidden are shown italic in the system colour.
			var messageResult = model.SenderNameVisible ? model.Message : string.Format("<color=#{0}><i>{1}</i></color>", systemMessageColorString, model.Message);

			// With doShow off, result and dateString stay empty. The Text is then cleared, or
			// TruncatedText gets the message with no date.
			if (doShow)
			{
				var name = string.Empty;
				if (truncatedTexture == null && model.SenderNameVisible)
				{
					name = getScreennameText();
				}

				var date = model.TimestampAsLocalDateTime;
				var dateConvertedString = date.ToString(timeFormat);

				// With the default formats, a 14:05:09 timestamp becomes
				// "<color=#FFFFFF><size=18><i>(2:05:09)</i></size></color>".
				dateString = string.Format(dateFormat, timeStampColorString, dateConvertedString);
				// Example result: "<color=#FFFFFF>Sam</color> hello
				// <color=...>(2:05:09)...</color>". nameFormat already ends with a space.
				result = string.Format("{0}{1} {2}", name, messageResult, dateString);
			}

			if (truncatedTexture != null)
			{
				truncatedTexture.TruncateAndSetWithFormattedText(messageResult, dateString);
			}
			else
			{
				this.GetComponent<Text>().text = result;
			}
		}

        private string getScreennameText()
        {
	        var colorHex = model.Outgoing ? selfNameColorString : otherNameColorString;
			// Either branch yields the sender's screenname, because Friend returns Sender for
			// incoming messages.
			var friendName = base.Model.Outgoing ? base.Model.Sender.Screenname : base.Model.Friend.Screenname;
            return string.Format(nameFormat, colorHex, friendName);
        }
    }
}
