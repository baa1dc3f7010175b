/*
 * Passes the text typed into the assigned input field to the cheat runner whenever a UI event
 * calls Event_RunCheatFromInput.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.cheats;

namespace game.src.cheats
{
    public class RunCheatFromInputFieldText : MonoBehaviour 
    {
		[SerializeField]
		private InputField input = null;

		[SerializeField]
		private Cheats cheats = null;

		public void Event_RunCheatFromInput()
		{
			cheats.RunCheat (input.text);
		}
    }
}
