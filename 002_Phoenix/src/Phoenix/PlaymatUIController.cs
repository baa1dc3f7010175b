using UnityEngine;

namespace phoenix
{
    /// The root of the playmat's UI, which its dialogs' buttons belong to.
    public class PlaymatUIController : MonoBehaviour
    {
    }
}
