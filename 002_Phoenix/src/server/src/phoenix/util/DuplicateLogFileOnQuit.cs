using solnerex.core.client;
using solnerex.core.UI;
using UnityEngine;

namespace phoenix.util
{
    public class DuplicateLogFileOnQuit : MonoBehaviour, IApplicationQuitHandler
    {
        public void HandleApplicationQuit()
        {
        }
    }
}
