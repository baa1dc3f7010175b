/*
 * Implements the input-lock interface with a flag only this class can set.
 */
namespace phoenix.input {
    public class LockInputOnSteamOverlay : UnityEngine.MonoBehaviour, solnerex.core.input.compositeModule.inputLocks.ILockInputProcessing {
        public bool IsInputLocked { get; private set; }
    }
}
