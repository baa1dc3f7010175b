using solnerex.core.session;

namespace solnerex.core.networking
{
    /// Whether the game server's session is up, as the SessionProvider has it.
    public class WargNetworkStatusSource
    {
        readonly SessionProvider sessionProvider;

        public WargNetworkStatusSource(SessionProvider sessionProvider)
        {
            this.sessionProvider = sessionProvider;
        }

        public bool Connected { get { return sessionProvider.Initialized && sessionProvider.Session.Connected; } }
    }
}
