/*
 * Shows the sender's screenname in a Text, coloured differently for the local player and others.
 * It hides itself for messages with the sender name hidden and, when hideFirst is set, for
 * messages not flagged First.
 */
using phoenix.UI;
using UnityEngine;
using UnityEngine.UI;
using phoenix.chat.data;
using phoenix.data.social;

namespace phoenix.projects.phoenix.data.social
{
    [RequireComponent(typeof(Text))]
	internal class ChatNameRenderer : Subscriber<PhoenixChatMessage>
	{
		[SerializeField]
		private bool hideFirst = true;
		public Color otherColor;
		public Color selfColor;

		protected override void modelChanged ()
		{
			// Nothing in this class reactivates the object once it has been deactivated here.
			if ((hideFirst && !base.Model.First) || model.SenderNameVisible == false)
			    base.gameObject.SetActive(false);
			else
			{
				Text text = base.GetComponent<Text>();
                text.color = base.Model.Outgoing ? selfColor : otherColor;
                text.text = base.Model.Outgoing ? base.Model.Sender.Screenname : base.Model.Friend.Screenname;
			}
		}
	}
}
