using System.Collections.Generic;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using UnityEngine;

namespace phoenix.cards.renderComponents {
	/// <summary>
	/// Sets an item (usually a button) active or deactivative, based on the current game mode.
	/// </summary>
	public class SetItemStatusByContextGameMode : MonoBehaviour {
		/// <summary>
		/// Evaluated once at start, so later mode changes are not reflected.
		/// </summary>
		private void Start() {
			// Starts as the opposite of activeIfInGameMode, and the first context object whose
			// mode is listed flips it. Missing context objects are skipped.
			var setItemStatusToActive = !activeIfInGameMode;
			foreach( var gameObjectName in contextObjectNames ) {
				var currentGameMode = ContextObjectUtil.GetContextObjectByComponent<GameMode>( gameObjectName );
				if( currentGameMode != null && gameModes.Contains( currentGameMode.Mode ) ) {
					setItemStatusToActive = activeIfInGameMode;
					break;
				}
			}
			item.SetActive( setItemStatusToActive );
		}

		[SerializeField]
		private GameObject item;

		[SerializeField]
		private List<string> contextObjectNames = new List<string>();

		[SerializeField]
		private List<GameModes> gameModes = new List<GameModes>();

		// If set to true, show the game object if the game mode matches. If set to false, deactivate the game object if the game mode matches.
		[SerializeField]
		private bool activeIfInGameMode = true;
	}
}
