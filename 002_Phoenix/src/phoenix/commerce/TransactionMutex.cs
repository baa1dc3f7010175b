using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;
using phoenix;
using phoenix.commerce.commands;

namespace phoenix.commerce
{
	/// <summary>
	/// Behavior to manage the execution of various commerce transactions to prevent the user from exploiting race conditions in wallets.
	/// The Behavior has just one job, and that's to determine whether a particular kind of transaction is in progress. The TransactionMutex
	/// behavior allows commands to figure out whether any other transactions of the same type are in-progress.
	/// </summary>
	internal sealed class TransactionMutex : MonoBehaviour
	{
		/// <summary>
		/// Holds one entry for every TransactionType, so lookups for defined values never miss.
		/// </summary>
		private readonly Dictionary<TransactionType, bool> transactionInProgress = new Dictionary<TransactionType, bool>();
		
		public TransactionMutex ()
		{
			foreach (var type in Enum.GetValues(typeof(TransactionType))) {
				transactionInProgress.Add((TransactionType)type, false);
			}
		}
		
		public bool TransactionInProgress(TransactionType type) {
			return transactionInProgress[type];
		}
		
		/// <summary>
		/// Throws rather than waits; use StartTransactionWhenAvailable to wait.
		/// </summary>
		public void BeginTransaction(TransactionType type) {
			if (TransactionInProgress(type)) throw new Exception(String.Format("Tried to begin a transaction of type '{0}' while one was in progress.", type));
			
			transactionInProgress[type] = true;
		}
		
		public void CompleteTransaction(TransactionType type) {
			// Completing twice, or without beginning, throws.
			if (!TransactionInProgress(type)) throw new Exception(String.Format("Tried to complete a transaction of type '{0}' when there was not one in progress.", type));
			
			transactionInProgress[type] = false;
		}
		
		/// <summary>
		/// Waits until no transaction of the given type is in progress, then begins one. The caller is responsible
		/// for completing the transaction.
		/// </summary>
		public static IEnumerator StartTransactionWhenAvailable(TransactionType type)
		{
			TransactionMutex mutex = Finder.FindOrThrow<TransactionMutex>();
			
			while (mutex.TransactionInProgress(type)) yield return null;
			
			// Nothing yields between the last check and this call, so nothing resumed by the same
			// loop can take this type in between.
			mutex.BeginTransaction(type);
		}
	}
}
