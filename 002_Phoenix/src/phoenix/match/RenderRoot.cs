using UnityEngine;

namespace phoenix.match
{
    /// Marks where a RenderAnimator shows one of its cards.
    public class RenderRoot : MonoBehaviour
    {
    }
}
