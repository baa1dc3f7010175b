namespace solnerex.core.client
{
    /// A game manager that has work to do when the application quits.
    public interface IApplicationQuitHandler
    {
        void HandleApplicationQuit();
    }
}
