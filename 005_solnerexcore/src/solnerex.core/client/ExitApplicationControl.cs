/*
 * Gives every quit handler found among the scene's MonoBehaviours a call before asking Unity to
 * quit.
 */
using UnityEngine;

namespace solnerex.core.client
{
    /// Quits the application, letting every IApplicationQuitHandler do its work first.
    public class ExitApplicationControl : MonoBehaviour
    {
        public void ForceQuit()
        {
            GlobalForceQuit();
        }

        public static void GlobalForceQuit()
        {
            // Unity's FindObjectsOfType returns only active objects, so handlers on inactive
            // objects are not called.
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                var handler = behaviour as IApplicationQuitHandler;
                if (handler != null)
                {
                    handler.HandleApplicationQuit();
                }
            }
            Debug.Log("Quitting the application.");
            // This is reached only after every handler's HandleApplicationQuit has returned.
            Application.Quit();
        }
    }
}
