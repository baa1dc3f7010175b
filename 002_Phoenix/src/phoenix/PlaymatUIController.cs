using UnityEngine;

namespace phoenix
{
    /// The root of the playmat's UI, which its dialogs' buttons belong to.
    public class PlaymatUIController : MonoBehaviour
    {
        /// The playmat's main action button (End turn, Attack, Block...).
        public PhaseButton PhaseButton;

        /// <summary>
        /// Use this only where a playmat UI must exist, because the lookup throws instead of
        /// returning null.
        /// </summary>
        public static PlaymatUIController Find()
        {
            return solnerex.core.Finder.FindOrThrow<PlaymatUIController>();
        }
    }
}
