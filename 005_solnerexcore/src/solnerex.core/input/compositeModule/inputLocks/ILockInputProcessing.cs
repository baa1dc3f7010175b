namespace solnerex.core.input.compositeModule.inputLocks
{
    /// Something that, while it says so, stops the input modules it is registered with from processing input.
    public interface ILockInputProcessing
    {
        bool IsInputLocked { get; }
    }
}
