/*
 * Holds a gray amount that child frames read each frame.
 */
using UnityEngine;

namespace phoenix.cards.renderComponents
{
    class GrayscaleValue : MonoBehaviour
    {
        public float Gray;
    }
}
