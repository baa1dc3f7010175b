using System.Collections;
using solnerex.core;
using solnerex.core.commerce;

namespace phoenix.commerce.commands
{
	/// <summary>
	/// Utility class for requests which need to wait their turn in the transaction queue. The request waits until no other
	/// transaction of the same type is in progress before it is sent, and completes its transaction once it has finished.
	/// </summary>
	public abstract class TransactionRequest<TSuccessMessage, TErrorMessage> : phoenix.command.ErrorableRequest<TSuccessMessage, TErrorMessage>
	where TSuccessMessage : SOLNEREXEvent
	where TErrorMessage : SOLNEREXEvent
	{
		/// <summary>
		/// This is the queue key. Requests of the same type wait for each other, and different
		/// types do not.
		/// </summary>
		protected abstract TransactionType transactionType { get; }
		
		/// <summary>
		/// Sealed so that no subclass can send without first taking the transaction slot.
		/// </summary>
		protected sealed override IEnumerator preRequest () {						
			return TransactionMutex.StartTransactionWhenAvailable(transactionType);
		}

		/// <summary>
		/// Releases the slot taken in preRequest. If it were not released, the next request of this
		/// type would wait indefinitely.
		/// </summary>
		protected sealed override void requestComplete () {
			Finder.FindOrThrow<TransactionMutex>().CompleteTransaction(transactionType);
		}
	}
}
