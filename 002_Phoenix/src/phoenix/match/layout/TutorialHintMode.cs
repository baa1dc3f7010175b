using System.Collections.Generic;
using UnityEngine;

namespace phoenix.match.layout
{
    /// The tutorial's hint modes now active: a popup switches on the highlights it names while it shows.
    public class TutorialHintMode : MonoBehaviour
    {
        /// <summary>
        /// A set, so activating a mode twice has no extra effect and one deactivation removes it.
        /// </summary>
        private readonly HashSet<string> modes = new HashSet<string>();

        public void ActivateMode(string mode)
        {
            modes.Add(mode);
        }

        public void DeactivateMode(string mode)
        {
            // Removing a mode that is not active does nothing.
            modes.Remove(mode);
        }

        public bool IsInMode(string mode)
        {
            return modes.Contains(mode);
        }
    }
}
