/*
 * Gives UI buttons parameterless methods that resolve a registration prompt with Submit, Login or
 * Cancel through the inherited Event_Resolve.
 */
using System;

using UnityEngine;

using phoenix.data.common;

using solnerex.core.ui.prompt.behaviours;

namespace phoenix.UI.prompt.behaviours {
	[Serializable]
	public sealed class RegistrationPromptChoiceBehaviour : ResolvablePromptBehaviour<RegistrationPrompt.RegistrationPromptChoice> {

		public void Event_Resolve_Submit() {
			Event_Resolve(RegistrationPrompt.RegistrationPromptChoice.Submit);
		}

		public void Event_Resolve_Login() {
			Event_Resolve(RegistrationPrompt.RegistrationPromptChoice.Login);
		}
		
		public void Event_Resolve_Cancel() {
			Event_Resolve(RegistrationPrompt.RegistrationPromptChoice.Cancel);
		}
	}
}
