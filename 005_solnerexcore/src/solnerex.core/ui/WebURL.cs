using UnityEngine;

namespace solnerex.core.ui
{
    /// Opens a web address in the player's browser, for buttons that link out.
    public class WebURL : MonoBehaviour
    {
        public void OpenURL(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                Debug.LogWarning("No address to open.");
                return;
            }
            Application.OpenURL(url);
        }
    }
}
