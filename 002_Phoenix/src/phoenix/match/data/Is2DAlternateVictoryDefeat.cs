using UnityEngine;

namespace phoenix.match.data
{
    /// Marks an alternate death effect that plays as a 2D victory or defeat at the playmat's anchor rather than on the avatar.
    public class Is2DAlternateVictoryDefeat : MonoBehaviour
    {
    }
}
