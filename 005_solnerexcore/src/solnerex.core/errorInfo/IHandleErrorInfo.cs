namespace solnerex.core.errorInfo
{
    /// Told of an error that an operation it started met.
    public interface IHandleErrorInfo
    {
        void Handle(ErrorInfo error);
    }
}
