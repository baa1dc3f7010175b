/*
 * Sampler raycasts the current EventSystem at the pointer and returns every hit. It uses the first
 * touch while any touch is active and the mouse position otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
namespace phoenix.UI
{
    class RaycastInputTest : MonoBehaviour
    {
    }

    internal static class Sampler
    {
        internal static List<RaycastResult> Get()
        {
            var rayList = new List<RaycastResult>();
            var eventSystem = new PointerEventData(EventSystem.current);
            if (Input.touchCount > 0)
            {
                eventSystem.position = Input.GetTouch(0).position;
            }
            else
            {
                eventSystem.position = Input.mousePosition;
            }
            EventSystem.current.RaycastAll(eventSystem, rayList);
            return rayList;
        }

        internal static bool IsOverComponent<T>() where T : class
        {
            var rl = Get();
            // GetComponentInParent checks the hit object itself and then its ancestors. If the
            // raycast hits nothing, the result is false.
            return rl.Any(g => g.gameObject.GetComponentInParent<T>() != null);
        }
    }
}
