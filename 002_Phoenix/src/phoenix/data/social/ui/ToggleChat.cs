/*
 * Button handler that hides the chat window through the chat provider's data; nothing here shows
 * it again.
 */
using UnityEngine;
using phoenix.data;
using phoenix.UI.prompt.prompts;
using phoenix.data.social;
using phoenix.enums;
using solnerex.core.commands;
using solnerex.core;
using phoenix.chat;
using solnerex.core.tips.behaviours;



namespace phoenix.data.social.ui {
	class ToggleChat:MonoBehaviour {

		public void ToggleOff() {
            solnerex.core.Finder.FindOrThrow<PhoenixChatProvider>().ChatData.HideChat();
		}
	}
}
