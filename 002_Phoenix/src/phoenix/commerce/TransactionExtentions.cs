/*
 * Wraps a coroutine so it runs only once the mutex has begun a transaction of the given type, then
 * completes that transaction.
 */
using System.Collections;
using solnerex.core;

namespace phoenix.commerce
{
	public static class TransactionExtentions
	{
		public static IEnumerator AsTransaction(this IEnumerator transaction, TransactionType type)
		{	
			// Yields each frame until no transaction of this type is running.
			var start = TransactionMutex.StartTransactionWhenAvailable(type);
			while (start.MoveNext()) yield return start.Current;
			
			while (transaction.MoveNext()) yield return transaction.Current;
			
			Finder.FindOrThrow<TransactionMutex>().CompleteTransaction(type);
		}
	}
}
