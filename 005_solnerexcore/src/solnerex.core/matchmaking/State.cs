namespace solnerex.core.matchmaking
{
    /// One request for a match and where it stands; the matchmaking source moves it on as the server answers.
    public class State
    {
        public State(IRequest request)
        {
            Request = request;
            Error = ErrorInfo.NONE;
        }

        public IRequest Request { get; private set; }

        public Statuses Status { get; set; }

        public ErrorInfo Error { get; set; }

        /// The player challenged turned the request down.
        public bool Rejected { get; set; }

        /// Still waiting for a match.
        public bool IsActive
        {
            get { return Status == Statuses.Queued || Status == Statuses.InQueue || Status == Statuses.Matchmaking; }
        }
    }
}
