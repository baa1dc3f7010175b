using solnerex.core.commands;
using phoenix.UI.globalNav;
using UnityEngine;

namespace phoenix.store
{
	/// A button that takes the player to one of the game's scenes.
	public class GotoSceneButton : MonoBehaviour
	{
		[SerializeField]
		private PhxScenes scene;

		/// <summary>
		/// Transitions to the scene chosen in the inspector.
		/// </summary>
		public void GoToScene()
		{
			CommandUtil.Execute(new SceneTransition(scene));
		}
	}
}
