/*
 * At start, in demo mode with the auto-pop flag set, fires the configured event and clears the
 * flag, so later instances do not fire it again.
 */
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.demoMode
{
    class AutoPopRegistration : MonoBehaviour
    {
        [SerializeField] private UnityEvent eventToFire;

        private void Start()
        {
            if (DemoMode.Activated && DemoMode.AutoPopRegistration)
            {
                eventToFire.Invoke();
                DemoMode.AutoPopRegistration = false;
            }
        }
    }
}
