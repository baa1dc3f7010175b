/*
 * Carousel pip that switches its highlight object on when it marks the current slide and off
 * otherwise.
 */
using UnityEngine;


namespace phoenix.store
{
    public class StoreCarouselPip : MonoBehaviour
    {
        [SerializeField, Tooltip ("The game object to toggle when this is the active pip.")]
        private GameObject activeObject;

        public void SetActivePip (bool isActivte)
        {
            activeObject.SetActive (isActivte);
        }
    }
}
