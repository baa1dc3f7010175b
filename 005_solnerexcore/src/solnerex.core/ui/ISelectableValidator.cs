namespace solnerex.core.ui
{
    /// A component that tells whether the selectable on its GameObject may be used now.
    public interface ISelectableValidator
    {
        bool Validate();
    }
}
