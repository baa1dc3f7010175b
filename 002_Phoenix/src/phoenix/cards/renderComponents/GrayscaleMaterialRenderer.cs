/*
 * Copies the nearest GrayscaleValue's Gray into this frame's Desaturation every frame.
 */
using UnityEngine;

namespace phoenix.cards.renderComponents
{
    [RequireComponent(typeof(CardFrameMaterial))]
    class GrayscaleMaterialRenderer : MonoBehaviour
    {
        GrayscaleValue parentGray;
        CardFrameMaterial frame;

        void Start()
        {
            // GetComponentInParent also checks this object. One must exist by Start, or Update
            // fails.
            parentGray = GetComponentInParent<GrayscaleValue>();
            frame = GetComponent<CardFrameMaterial>();
        }

        void Update()
        {
            frame.Desaturation = parentGray.Gray;
        }
    }
}
