using solnerex.core.session;

namespace solnerex.core.data.providers
{
    /// A provider's source that loads its data from the game server's session.
    public abstract class WargSource
    {
        protected readonly SessionProvider sessionProvider;

        protected WargSource(SessionProvider sessionProvider)
        {
            this.sessionProvider = sessionProvider;
        }

        /// Asks the server for the data (once), listening for its answer.
        public abstract void Initialize();
    }
}
