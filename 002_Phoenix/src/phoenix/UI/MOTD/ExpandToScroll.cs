/*
 * Keeps this object's LayoutElement preferred height equal to the height of another RectTransform,
 * capped at maxHeight, so the layout grows with its content until the cap is reached.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI.MOTD
{
    [RequireComponent(typeof(LayoutElement))]
	public class ExpandToScroll : MonoBehaviour
	{
        [SerializeField]
        private RectTransform transformInSync;
        [SerializeField]
        private float maxHeight = 100;
        private LayoutElement layout;
        private float cachedHeight;

        void Start()
        {
            this.layout = GetComponent<LayoutElement>();
        }

        void Update()
        {

            // Work is done only when the watched height changes. cachedHeight starts at 0, so a
            // watched height of 0 leaves preferredHeight untouched. Example: a height of 250 with
            // a cap of 100 gives 100, and 60 gives 60.
            if (transformInSync.rect.height != cachedHeight)
            {
                cachedHeight = transformInSync.rect.height;
                if(cachedHeight > maxHeight)
                {
                    layout.preferredHeight = maxHeight;
                }
                else
                {
                    layout.preferredHeight = cachedHeight;
                }
            }
        }
    }
}
