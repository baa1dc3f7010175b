/*
 * When demo mode is active at Start, activates every listed object once. Null entries are logged
 * with this component's type and object name, then skipped.
 */
using UnityEngine;
using phoenix.demoMode;

namespace phoenix.UI.demoMode
{
    public class AutoActivateInDemoMode : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The list of game objects to activate the first time the object updates.")]
        private GameObject[] objects = new GameObject[] { };

        private void Start()
        {
            if (DemoMode.Activated)
            {
                foreach (var gameObject in objects)
                {
                    if (gameObject == null)
                    {
                        Debug.LogErrorFormat("Missing serialized object on {0} on object {1}", GetType().Name, this.gameObject.name);
                        continue;
                    }
                    gameObject.SetActive(true);
                }
            }
        }
    }
}
