/*
 * Implements IApplicationQuitHandler with a HandleApplicationQuit method on a MonoBehaviour.
 */
using solnerex.core.client;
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
