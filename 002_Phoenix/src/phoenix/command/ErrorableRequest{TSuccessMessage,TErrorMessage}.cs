using solnerex.core;
using solnerex.core.session;
using System;

namespace phoenix.command
{
	// Utility class for creating commands which need to wait
	// for a response from the server after making a request
	public abstract class ErrorableRequest<TSuccessMessage, TErrorMessage> : ErrorableRequest
	where TSuccessMessage : SOLNEREXEvent
	where TErrorMessage : SOLNEREXEvent
	{
		// Any command which inherits from this abstract class
		// should have a public field which will be accessible
		// after the command has returned a response
		public TSuccessMessage Response;
		
		// Need to be able to clear waitingForResponse, so made
		// ErrorableRequests add and remove their own listeners
        private void successResponse(TSuccessMessage msg)
        {
            // Response stays null until a success message arrives, and it is only set here.
            Response = msg;
			WaitingForResponse = false;
        }

        private void errorResponse(TErrorMessage msg)
        {
			WaitingForResponse = false;
            Error = getErrorMessage(msg);
        }
        
        /// <summary>
        /// A disconnect ends the wait with an error, so the request never waits forever on a
        /// dropped session.
        /// </summary>
        private void disconnected(SessionProvider.Disconnected evt)
        {
			WaitingForResponse = false;
            Error = string.Format("Disconnected: {0}", evt.Reason);
        }
		
		// Declared sealed so subclasses can't re-add their listeners
        protected override sealed void addResponseListeners()
        {
            // Each method group makes a new delegate, but delegates for the same method and
            // instance compare equal, so RemoveListener below still matches these.
            Session.AddListener<TSuccessMessage>(successResponse);
            Session.AddListener<TErrorMessage>(errorResponse);
            Session.AddListener<SessionProvider.Disconnected>(disconnected);
        }
		
		// Declared sealed so subclasses can't avoid removing listeners
        protected override sealed void removeResponseListeners()
        {
            Session.RemoveListener<TSuccessMessage>(successResponse);
            Session.RemoveListener<TErrorMessage>(errorResponse);
            Session.RemoveListener<SessionProvider.Disconnected>(disconnected);
        }

        public override ErrorInfo Status()
        {
			// Any non-null Error counts as a failure, and a later success does not clear it.
			return Error == null ? ErrorInfo.NONE : new ErrorInfo() {
				Exception = new Exception(Error)
			};
        }

        // Need to know what the abstract class has to say
        // about the specific TErrorMessage type
        protected abstract string getErrorMessage(TErrorMessage msg);
	}
}
