/*
 * Each time this component is enabled, sets every listed object's active state to statusToSet, so
 * the objects may be switched on rather than off.
 */
using UnityEngine;
namespace phoenix.UI
{
    public class SetObjectStatusOnEnable : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] ObjectsToDisable;

        [SerializeField]
        private bool statusToSet;

        private void OnEnable()
        {

            foreach (var currObj in ObjectsToDisable)
            {
                currObj.SetActive(statusToSet);
            }
        }
    }
}
