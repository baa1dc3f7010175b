/*
 * Lets one UI hook run different inspector-set events: ExecuteEvent invokes the demo event when
 * DemoMode.Activated is true and the normal event otherwise, checking the flag on every call.
 */
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.demoMode
{
    public class SwitchEventsForDemo : MonoBehaviour
    {
        [SerializeField, Tooltip("The event to execute for demo mode.")] private UnityEvent eventForDemoMode;
        [SerializeField, Tooltip("The event to execute for normal (non-demo) mode.")] private UnityEvent eventForNonDemoMode;

        public void ExecuteEvent()
        {
            if (DemoMode.Activated)
            {
                eventForDemoMode.Invoke();
            }
            else
            {
                eventForNonDemoMode.Invoke();
            }
        }
    }
}
