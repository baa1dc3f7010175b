/*
 * Base for commands that send one request and wait for its reply. execute runs a fixed order: find
 * the session, run preRequest, attach the response listeners, send, wait until WaitingForResponse
 * becomes false, detach the listeners, run postResponse, then call requestComplete. Subclasses
 * supply the listeners, the sending and the error status.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;

namespace phoenix.command
{
    public abstract class ErrorableRequest : Command, IFailable, IEnumerator
    {
        protected SessionProvider Session;

        protected abstract void addResponseListeners();
        protected abstract void removeResponseListeners();
        protected abstract void sendRequest();
        public abstract ErrorInfo Status();

        protected bool WaitingForResponse = true;

        public string Error { get; protected set; }

        protected virtual IEnumerator postResponse()
        {
            return new Noop();
        }

        protected sealed override IEnumerator execute()
        {
            Session = Finder.FindOrThrow<SessionProvider>();
            IEnumerator context = preRequest();
            while (context.MoveNext())
                yield return context.Current;

            // Listeners are attached before sending, so a reply that arrives at once still reaches
            // them.
            addResponseListeners();
            sendRequest();
            // A subclass's response listener has to set WaitingForResponse to false. Until then
            // this loop yields every frame.
            while (WaitingForResponse)
                yield return null;

            removeResponseListeners();
            context = postResponse();
            while (context.MoveNext())
                yield return context.Current;
            requestComplete();
        }

        protected virtual IEnumerator preRequest()
        {
            yield break;
        }

        protected virtual void requestComplete()
        {
        }

        /// <summary>
        /// The explicit IFailable.Completed reports the command's own Completed state.
        /// </summary>
        bool IFailable.Completed { get { return base.Completed; } }
    }
}
