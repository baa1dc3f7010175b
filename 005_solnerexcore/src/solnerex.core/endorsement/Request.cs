namespace solnerex.core.endorsement
{
    /// A request that the handlers asked to endorse it may deny.
    public class Request
    {
        public bool Denied { get; private set; }

        public void Deny()
        {
            Denied = true;
        }
    }
}
