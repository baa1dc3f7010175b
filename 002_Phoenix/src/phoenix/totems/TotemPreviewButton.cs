/*
 * Holds a preview button's animator parameter name (default "TickleBool") and a GameObject
 * reference, and caches the sibling Button on first access.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.totems
{
    [RequireComponent(typeof(Button))]
    internal class TotemPreviewButton : MonoBehaviour
    {
        public string AnimatorTrigger { get {return animatorTrigger; } }

        public Button PreviewButton { get {return  previewButton ?? (previewButton =  GetComponent<Button>());}}


        [SerializeField] string animatorTrigger = "TickleBool";

        private Button previewButton;

        public GameObject hideOnStart;

    }
}
