/*
 * Sends one e-mail address with StoreEmail and waits, a frame at a time, until a StoreEmailResult
 * or a disconnect sets answered. The result's success flag and error text are copied to the
 * command's own properties, while a disconnect leaves Success false and puts the reason in
 * ErrorMessage.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.demoMode.messages;
using solnerex.core.session;

namespace solnerex.core.demoMode
{
    /// Sends an e-mail address to the server to keep and waits for its answer (or the session's end).
    public class StoreEmailTransaction : Command
    {
        private readonly string email;
        private bool answered;

        public StoreEmailTransaction(string email)
        {
            this.email = email;
        }

        public bool Success { get; private set; }

        public string ErrorMessage { get; private set; }

        protected override IEnumerator execute()
        {
            SessionProvider session = Finder.FindOrThrow<SessionProvider>();
            session.AddListener<StoreEmailResult>(onResult);
            session.AddListener<SessionProvider.Disconnected>(onDisconnected);
            // The finally block removes both listeners when the loop ends, and also when the
            // iterator is disposed before an answer arrives.
            try
            {
                session.Write(new StoreEmail(email));
                while (!answered)
                {
                    yield return null;
                }
            }
            finally
            {
                session.RemoveListener<StoreEmailResult>(onResult);
                session.RemoveListener<SessionProvider.Disconnected>(onDisconnected);
            }
        }

        private void onResult(StoreEmailResult result)
        {
            Success = result.Success;
            ErrorMessage = result.ErrorMessage;
            answered = true;
        }

        private void onDisconnected(SessionProvider.Disconnected disconnected)
        {
            // Success is not touched here and keeps its default of false.
            ErrorMessage = "Disconnected: " + disconnected.Reason;
            answered = true;
        }
    }
}
