using solnerex.core.input.compositeModule.inputLocks;
using UnityEngine;
using solnerex.core.commands;

namespace phoenix.input
{
    /// <summary>
    /// On losing focus ensure that we don't process input.
    /// Why? Because InControl continues processing in the background running around all our rules.  I name this class
    /// for specificity.  We just use this to ensure we don't have this running around and think that running around is
    /// game play.
    /// </summary>
    public class LockInputOnLoseFocus : MonoBehaviour, ILockInputProcessing
    {
        public bool IsInputLocked { get; private set; }

        /// <summary>
        /// Each focus change cancels the pending update, so only the latest focus state applies
        /// after the wait.
        /// </summary>
        void OnApplicationFocus(bool hasFocus)
        {
            StopAllCoroutines();
            // Waits two frames and zero seconds before locking on focus loss or unlocking on focus
            // gain.
            StartCoroutine(new WaitForFramesAndSeconds(2, 0).Then(() => { IsInputLocked = !hasFocus; }));
        }
    }
}
