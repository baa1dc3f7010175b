using UnityEngine;

namespace solnerex.core.input
{
    /// Marks an object whose entity the player's clicks and drags pass over.
    public class IgnoreClicks : MonoBehaviour
    {
    }
}
