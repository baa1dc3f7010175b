/*
 * Exposes a public method that runs the customize power prompt command through CommandUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using solnerex.core.commands;
using solnerex.core.input.compositeModule;

namespace phoenix.DeckEditor.render
{
	internal sealed class DisplayCustomizePowerPromptOnSelect : MonoBehaviour
	{
		public void Event_DisplayPrompt()
		{
			CommandUtil.Execute(new DisplayCustomizePowerPrompt());
		}
	}
}
