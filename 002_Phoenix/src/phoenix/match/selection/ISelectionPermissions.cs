namespace phoenix.match.selection
{
    /// Which of the selection's buttons (cancel, confirm, pass) the player may press.
    public interface ISelectionPermissions
    {
        bool AllowCancel { get; }

        bool AllowConfirm { get; }

        bool AllowPass { get; }
    }
}
