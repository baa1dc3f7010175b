/*
 * Sends a Google Play purchase to the server for receipt validation and waits for the verdict. The
 * constructor parses the purchase JSON once. execute drops the command if an identical one is
 * already running and logs any oddity in the signature. It then waits for archetypes, finds the
 * product's ExternalProductData, builds the outgoing message and registers session listeners
 * before writing it. Each listener moves validationState off Unknown, which ends the wait. After
 * that the listeners are removed, and Status reports success only for the Successful state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.providers;
using solnerex.core.session;
using solnerex.iap.google;
using phoenix.commerce.external;
using phoenix.commerce.external.googleStore.Prime31;
using UnityEngine;

namespace phoenix.commerce.external.googleStore
{
	internal class VerifyGoogleStorePurchase : Command, IFailable
	{
		/// <summary>
		/// Stays Unknown until a server reply or a disconnect handler changes it, and the wait in
		/// execute loops on exactly that value.
		/// </summary>
		private GoogleIABEnums.ValidationState validationState = GoogleIABEnums.ValidationState.Unknown;
		private readonly GooglePurchase purchase;
		private readonly string productIdentifier;
		private readonly string purchaseData;
		private readonly string signature;

		public VerifyGoogleStorePurchase(string productIdentifier, string purchaseData, string signature)
		{
			this.productIdentifier = productIdentifier;
			this.purchaseData = purchaseData;
			this.signature = signature;
			// orderId and productId used later by the message and the consume calls come from this
			// parse of purchaseData.
			purchase = new GooglePurchase((Dictionary<string, object>)purchaseData.dictionaryFromJson());
		}

		/// <summary>
		/// Any state other than Successful becomes an error named after the state; for example an
		/// AlreadyFufilled reply yields an exception whose message is "AlreadyFufilled".
		/// </summary>
		public ErrorInfo Status()
		{
			return validationState == GoogleIABEnums.ValidationState.Successful ? 
				ErrorInfo.NONE : 
				new ErrorInfo { Exception = new Exception(validationState.ToString()) };
		}
		
		protected override IEnumerator execute()
		{
			// A duplicate must match all three strings; the second command exits with state still
			// Unknown, so its Status reports failure while the first keeps running.
			var otherVerify = CommandRegistry.GetRunningCommands().OfType<VerifyGoogleStorePurchase>().ToList();
			if (otherVerify.Any(
				x => x != this &&
					 x.productIdentifier == productIdentifier &&
					 x.purchaseData == purchaseData &&
					 x.signature == signature)) {
				//An identical verification command is already running.
				Debug.LogError("GoogleIAB - Duplicate VerifyGoogleStorePurchase detected");
				yield break;
			}
			
			// These checks only log: a signature that decodes to a length other than 256 bytes, or
			// that is not valid base64, does not stop verification.
			try {
				byte[] decoded = Convert.FromBase64String(signature);
				if (decoded.Length != 256) {
					Debug.LogErrorFormat("Base64 Signature is not 256 bytes. length: {0}\n\nsignature: {1}\n\nbytes: {2}\n\ndata: {3}", decoded.Length, signature, BitConverter.ToString(decoded), purchaseData);
				}
			} catch (Exception ex) {
				Debug.LogErrorFormat("Signature {0} is not a valid base64 string. Length: {1}\nTrimmed Length: {2}\n\nxception:\n{3}", signature, signature.Length, signature.Trim().Length, ex);
			}
			var archetypes = Finder.FindOrThrow<Archetypes>();
			// Keeps waiting past 30 seconds; the delay only produces a warning.
			yield return new While(() => !archetypes.Initialized).WarningAfter(30, "GoogleIAB - Archetypes not initialized in VerifyGoogleStorePurchase after 30 seconds!");

			// Takes the first archetype whose ExternalProductData identifier matches; with no
			// match the command throws here, before any listener is registered, so nothing needs
			// removing.
			var externalProduct = archetypes.All.Select(x => x.Value.TryGetOne<ExternalProductData>()).FirstOrDefault(x => x != null && x.Identifier == productIdentifier);
			if (externalProduct == null) {
				throw new InvalidOperationException(string.Format("GoogleIAB - No archetypes with ExternalProductData found for {0}", productIdentifier));
			}
			var purchaseMsg = commerce.messages.Outgoing.PurchaseGoogleProducts(
						purchase.orderId,
						"813F5DA1-E564-4D6B-8D88-DFE0E6BC983B",
						signature,
						externalProduct.CountryCode,
						externalProduct.Price,
						purchaseData);

			var session = Finder.FindOrThrow<SessionProvider>();
			if (!session.Initialized) {
				throw new InvalidOperationException(string.Format ("GoogleIAB - SessionProvider not initialized in VerifyGoogleStorePurchase"));
			}

			// Listeners are added before Write so an immediate reply is not missed; a disconnect
			// is treated as a validation error.
			session.AddListener<GoogleProductsPurchased>(productsPurchasedSucessful);
			session.AddListener<GoogleReceiptAlreadyFulfilled>(alreadyFulfilled);
			session.AddListener<GoogleReceiptInvalid>(receiptInvalid);
			session.AddListener<GoogleReceiptValidationError>(validationError);
			session.AddListener<SessionProvider.Disconnected>(handleDisconnect);

			session.Write(purchaseMsg);

			// There is no timeout, only a warning after 10 seconds; the loop ends once any handler
			// sets a non-Unknown state.
			yield return new While(() => validationState == GoogleIABEnums.ValidationState.Unknown)
				.WarningAfter(10, string.Format("GoogleIAB - VerifyGoogleStorePurchase waiting longer than 10 seconds for response from server for productIdentifier {0}", productIdentifier));

			// Removal mirrors registration and runs only after a reply or disconnect has ended the
			// wait.
			session.RemoveListener<GoogleProductsPurchased>(productsPurchasedSucessful);
			session.RemoveListener<GoogleReceiptAlreadyFulfilled>(alreadyFulfilled);
			session.RemoveListener<GoogleReceiptInvalid>(receiptInvalid);
			session.RemoveListener<GoogleReceiptValidationError>(validationError);
			session.RemoveListener<SessionProvider.Disconnected>(handleDisconnect);
		}

		/// <summary>
		/// Success, already-fulfilled and invalid replies consume the product with Google;
		/// validation errors and disconnects do not.
		/// </summary>
		private void productsPurchasedSucessful(GoogleProductsPurchased msg)
		{
			GoogleIAB.consumeProduct(purchase.productId);
			validationState = GoogleIABEnums.ValidationState.Successful;
		}

		private void alreadyFulfilled(GoogleReceiptAlreadyFulfilled msg)
		{
			Debug.LogWarningFormat("GoogleIAB - Purchase already fulfilled for transaction {0}", purchase.productId);
			GoogleIAB.consumeProduct(purchase.productId);
			validationState = GoogleIABEnums.ValidationState.AlreadyFufilled;
		}

		private void receiptInvalid(GoogleReceiptInvalid msg)
		{
			Debug.LogErrorFormat("GoogleIAB - Receipt invalid for transaction {0}", purchase.productId);
			GoogleIAB.consumeProduct(purchase.productId);
			validationState = GoogleIABEnums.ValidationState.Invalid;
		}

		private void validationError(GoogleReceiptValidationError msg)
		{
			// When the server reports a non-empty original signature that differs from ours, both
			// versions are logged; otherwise the raw bytes are compared below.
			if (signature != msg.originalSignature && !string.IsNullOrEmpty(msg.originalSignature)) {
				Debug.LogErrorFormat("GoogleIAB - HandleReceiptValidationError, signature:\n\n{0}\n\nwas lost during serialization and became:\n\n{1}", signature, msg.originalSignature);
			} else {
				// match stays true unless the lengths differ or some byte differs, and the first
				// differing byte stops the loop.
				bool match = true;
				if (msg.decodedSignature != null) {
					byte[] clientSig = Convert.FromBase64String(signature);
					if (clientSig.Length != msg.decodedSignature.Length) {
						match = false;
					} else {
						for (int i = 0; i < clientSig.Length; i++) {
							if (clientSig[i] != msg.decodedSignature[i]) {
								match = false;
								break;
							}
						}
					}
					if (!match) {
						Debug.LogErrorFormat("GoogleIAB - HandleReceiptValidationError {0}\n\nClient bytes ({1}): {2}\n\nServer bytes ({3}): {4}",
							msg.error,
							clientSig.Length, BitConverter.ToString(clientSig),
							msg.decodedSignature.Length, BitConverter.ToString(msg.decodedSignature));
					} else {
						Debug.LogErrorFormat("GoogleIAB - HandleReceiptValidationError: {0}", msg.error);
					}
				} else {
					Debug.LogErrorFormat("GoogleIAB - HandleReceiptValidationError: {0}", msg.error);
				}
			}
			validationState = GoogleIABEnums.ValidationState.ValidationError;
		}

		private void handleDisconnect()
		{
			Debug.LogErrorFormat("GoogleIAB - Got disconnected while waiting for a response");
			validationState = GoogleIABEnums.ValidationState.ValidationError;
		}

		/// <summary>
		/// Exposes the base command's completion flag through IFailable.
		/// </summary>
		bool IFailable.Completed
		{
			get
			{
				return base.Completed;
			}
		}
	}
}
