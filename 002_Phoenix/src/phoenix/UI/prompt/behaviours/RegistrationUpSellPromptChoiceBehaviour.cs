/*
 * Gives UI buttons parameterless methods that resolve a registration up-sell prompt with Register,
 * Login or Cancel through the inherited Event_Resolve.
 */
using System;

using UnityEngine;

using solnerex.core.ui.prompt.behaviours;

namespace phoenix.UI.prompt.behaviours
{
	[Serializable]
	public sealed class RegistrationUpSellPromptChoiceBehaviour : ResolvablePromptBehaviour<RegistrationUpSellPrompt.RegistrationUpSellPromptChoice>
	{
		public void Event_Resolve_Register()
		{
			Event_Resolve(RegistrationUpSellPrompt.RegistrationUpSellPromptChoice.Register);
		}

		public void Event_Resolve_Login()
		{
			Event_Resolve(RegistrationUpSellPrompt.RegistrationUpSellPromptChoice.Login);
		}

		public void Event_Resolve_Cancel()
		{
			Event_Resolve(RegistrationUpSellPrompt.RegistrationUpSellPromptChoice.Cancel);
		}
	}
}
