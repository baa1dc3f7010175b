/*
 * Requests the account once the session is up and hands each AccountInfo reply to the provider. It
 * patches the account's attributes on AccountPropertiesUpdated and clears the account on
 * disconnect, so the next frame with a live session asks again.
 */
using solnerex.core.account.messages.incoming;
using solnerex.core.account.messages.outgoing;
using solnerex.core.session;

namespace solnerex.core.account
{
    /// Loads the account from the game server once the session is up, and applies the server's changes to it.
    public class WargAccountSource : IAccountSource
    {
        readonly AccountProvider provider;
        readonly SessionProvider session;
        bool requested;

        public WargAccountSource(AccountProvider provider, SessionProvider session)
        {
            this.provider = provider;
            this.session = session;
            session.AddListener<AccountInfo>(received);
            session.AddListener<AccountPropertiesUpdated>(updated);
            session.AddListener<SessionProvider.Disconnected>(disconnected);
        }

        public void Update()
        {
            if (!requested && session.Initialized) Request();
        }

        public void Request()
        {
            if (!session.Initialized) return;
            requested = true;
            session.Write(new RequestAccount());
        }

        void received(AccountInfo message)
        {
            // Replaces the whole account; a reply without an account leaves the provider
            // uninitialized.
            provider.Set(message.Account);
        }

        void updated(AccountPropertiesUpdated message)
        {
            // Changes that arrive before any account is loaded are dropped.
            if (provider.Account != null) provider.Account.Update(message.Attributes);
        }

        void disconnected(SessionProvider.Disconnected message)
        {
            // Resetting the flag makes Update request the account again once the session is
            // initialized.
            requested = false;
            provider.Set(null);
        }
    }
}
