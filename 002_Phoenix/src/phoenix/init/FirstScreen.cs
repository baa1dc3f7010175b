/*
 * Waits one frame after Start, then loads the scene named Main in place of the current one.
 */
using solnerex.u3d.http;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using phoenix.config;
using phoenix.environments;
using phoenix.match;
using phoenix.time.network;
using phoenix.UI.error;
using solnerex.core.config;
using solnerex.core;
using solnerex.core.localization;
using solnerex.core.platform;
using phoenix.platform;
using solnerex.audio.unity;
using phoenix.keyboard.commands;
using phoenix;

namespace phoenix.init {
	internal class FirstScreen : MonoBehaviour	   {
	
		private IEnumerator Start(){
			// Yielding null resumes the coroutine on the next frame, so LoadScene runs after this
			// frame's updates.
			yield return null;

			SceneManager.LoadScene("Main");
		}

	}
}
