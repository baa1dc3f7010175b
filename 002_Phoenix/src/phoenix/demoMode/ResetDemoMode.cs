/*
 * Sends the client back to the landing scene when demo mode is active; otherwise it only logs that
 * no reset happened.
 */
using solnerex.core.commands;
using phoenix.scenes;
using phoenix.UI.globalNav;
using UnityEngine;

namespace phoenix.demoMode {
	
	internal class ResetDemoMode : MonoBehaviour {
		public void ResetDemo() {
			if ( DemoMode.Activated ) {
				Debug.Log("Resetting demo mode.");

				CommandUtil.Execute(new SceneTransition(PhxScenes.Landing, string.Empty, string.Empty));
			} else {
				Debug.Log("Not resetting, client is not in demo mode.");
			}
		}
	}
}
