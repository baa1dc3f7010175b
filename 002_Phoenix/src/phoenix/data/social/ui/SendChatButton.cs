/*
 * Button handler that finds the contact list and passes it the input field so the chat message is
 * sent from there.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using phoenix.social.commands;
using phoenix.data.social;

namespace phoenix.data.social.ui {
	class SendChatButton:MonoBehaviour {

		[SerializeField]
		private InputField input;

		void Start() {
		}

		public void SendChat() {

            var u = Finder.FindOrThrow<phoenix.social.ContactList>();
            u.SendChatMessage(this.input);
		}
	}
}
