using System.Collections;

using UnityEngine;


namespace phoenix.UI {
	/// <summary>
	/// This class handles interruption or fail-safe of ongoing commands.
	/// If there is additional cleanup the server requires, it should be done here.
	/// </summary>
	public abstract class PreLogoutHandler : MonoBehaviour {

		/// <summary>
		/// Returns a coroutine so each handler can wait on its own cleanup before logout goes on.
		/// </summary>
		public abstract IEnumerator RunPreLogout();

	}
}
