/*
 * At start, deactivates every listed object if a context object named "SideboardingContext"
 * exists, so the objects are hidden only while sideboarding.
 */
using UnityEngine;

namespace phoenix.DeckEditor
{
    class DisableInSideboarding : MonoBehaviour
    {
        [SerializeField] private GameObject[] disabledObjects = new GameObject[0];
        private void Start()
        {
            var context = command.ContextObjectUtil.GetContextObject("SideboardingContext");
            if (context != null)
            {
                foreach (var disabledObject in disabledObjects)
                {
                    disabledObject.SetActive(false);
                }
            }
        }
    }
}
