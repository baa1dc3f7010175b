/*
 * Command that runs an external store purchase through the Google Store purchase command, then
 * waits for the server's bonus reply. It blocks input while running and waits for archetypes and
 * the external product provider to be ready. It listens on the session for a bonus, an
 * already-issued notice or a disconnect, then runs the purchase. The status and any reward are
 * stored in Status() and RewardsResult, which callers read after yielding on the command.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.UI.prompt;
using phoenix.UI;
using phoenix.UI.prompt.commands;
using phoenix.analytics;
using phoenix.founderspacks;
using phoenix.commerce.messages;
using phoenix.rewards;
using System;
using System.Collections;
using phoenix.commerce.external;
using phoenix.commerce.external.googleStore;
using solnerex.core.products;
using phoenix.UI.globalNav;

namespace phoenix.commerce.commands {
    /// <summary>
    /// Purchases an external store product and waits for the server's bonus result
    /// </summary>
    public class PurchaseExternalProduct : Command, IFailable {
        private readonly string productIdentifier;

        /// <summary>
        /// Left unset until execute reaches a result; Status() returns it as is.
        /// </summary>
        private ErrorInfo status;

        /// <summary>
        /// Set to the bonus message when that message is an IHasRewards. It stays null on failure,
        /// on timeout, on disconnect, or when the reply is not an IHasRewards.
        /// </summary>
        public IHasRewards RewardsResult;

        public PurchaseExternalProduct(string productIdentifier) { 
            this.productIdentifier = productIdentifier;
        }

        public ErrorInfo Status() {
            return status;
        }

        protected override IEnumerator execute() {
            // Analytics logging is wrapped, so a failure there is only logged and does not stop
            // the purchase.
            try {

            var evtName = string.Format("AttemptToPurchase:{0}", productIdentifier);
            AnalyticsManager.LogSceneChangeMessage(evtName);
            } catch(Exception e){
                Debug.LogException(e);
            }

            // The input blocker is optional; both the early exit and the normal end deactivate it
            // when present.
            var inputBlocker = Finder.TryFind<phoenix.commerce.external.ExternalProductPurchaseInputBlocker>();
            if (inputBlocker != null) {
                inputBlocker.Activate();
            }

            var buyCommand = new PurchaseGoogleStoreProduct(productIdentifier);
            if (buyCommand != null) {
                var archetypes = Finder.FindOrThrow<solnerex.core.archetypes.Archetypes>();
                if (!archetypes.Initialized) {
                    // Waits with no time limit for archetypes, only logging a warning after 10
                    // seconds.
                    yield return new While(() => !archetypes.Initialized).WarningAfter(10.0f, "PurchaseExternalProduct - Archetypes not initialized after 10 seconds");
                }

                var productProvider = Finder.FindOrThrow<phoenix.commerce.external.IExternalProductProvider>();
                if (productProvider != null) {
                    if (!productProvider.Initialized) {
                        Debug.LogWarning("PurchaseExternalProduct - IExternalProductProvider not initialized by time of purchase. Initializing!");
                        // Asks an uninitialized provider to load, then waits up to 60 seconds,
                        // with a warning at 10.
                        productProvider.Request();
                        yield return new While(() => !productProvider.Initialized).WarningAfter(10.0f, "PurchaseExternalProduct - IExternalProductProvider not initialized after 10 seconds").InterruptAfter(60.0f);
                    }
                    // something probably went really wrong, may be worth taking user to landing page if this 'if' triggers
                    if (!productProvider.Initialized) {
                        // The provider is still uninitialized after the wait, so a fixed error
                        // code is stored and the command ends early.
                        status = (ErrorInfo)165080;
                        if (inputBlocker != null) {
                            inputBlocker.Deactivate();
                        }
                        yield break;
                    }
                }


                // Both the bonus reply and the already-issued reply land in bonusResultMsg, so
                // either one ends the later wait.
                NetworkMessageEvent bonusResultMsg = null;
                Action<PhoenixEntitlementReward> onBonusReceived = (PhoenixEntitlementReward msg) => { bonusResultMsg = msg; };
                Action<PhoenixRMTBonusAlreadyIssued> onNoBonus = (PhoenixRMTBonusAlreadyIssued msg) => { bonusResultMsg = msg; };

                bool disconnected = false;
                Action<SessionProvider.Disconnected> onDisconnect = (SessionProvider.Disconnected msg) => { disconnected = true; };

                var sessionProvider = Finder.FindOrThrow<SessionProvider>();
                // Listeners are added before the purchase starts, so a reply that arrives while
                // the purchase runs is still caught.
                sessionProvider.AddListener(onBonusReceived);
                sessionProvider.AddListener(onNoBonus);
                sessionProvider.AddListener(onDisconnect);

                var withExceptionHandling = buyCommand.WithExceptionHandling();
                // The purchase has no timeout here, only a warning after 2 minutes; its outcome is
                // read from the wrapper's Status().
                yield return ((IEnumerator)withExceptionHandling).WarningAfter(120.0f, "PurchaseExternalProduct - Purchase command not finished after 2 minutes");

                if (withExceptionHandling.Status().Failed) {
                    // These two failure codes are not logged as errors; every other failure logs
                    // its exception or its code.
                    if (withExceptionHandling.Status().Code == 165086) {
                        // NOTE: deferred thing is supposedly handled by the store
                    } else if (withExceptionHandling.Status().Code == 165084) {

                    } else {
                        var exception = withExceptionHandling.Status().Exception;
                        if (exception != null) {
                            Debug.LogErrorFormat("PurchaseExternalProduct - IAP Purchase threw exception {0}", exception);
                        }
                        else {
                            Debug.LogErrorFormat("PurchaseExternalProduct - IAP Purchase failed with status {0}", withExceptionHandling.Status().Code);
                        }
                    }
                } else {


                    if (!Application.isEditor) // Because in the editor this will never get the message as we don't post to apple to have them issue the bonus
                    {

                        // Waits up to 10 seconds for a bonus reply or a disconnect, whichever
                        // comes first.
                        yield return new While(() => bonusResultMsg == null && !disconnected).InterruptAfter(10.0f).WhileRidingDirty(PhoenixModalScope.LoggedInSession);


                        if (bonusResultMsg == null) {
                            Debug.LogErrorFormat("PurchaseExternalProduct - bonusResultMsg not received from server after 10 seconds for productIdentifier {0}", productIdentifier);
                        }
                    }
                }

                // Listeners are removed after both success and failure, so later replies do not
                // write to this command's locals.
                sessionProvider.RemoveListener(onBonusReceived);
                sessionProvider.RemoveListener(onNoBonus);
                sessionProvider.RemoveListener(onDisconnect);

                // The purchase status is reported even if no bonus arrived, so a missing bonus
                // alone does not fail the command.
                status = withExceptionHandling.Status();

                RewardsResult = bonusResultMsg as IHasRewards;

            } else {
                status = new ErrorInfo { Code = -1, Exception = new Exception(L.LT("shop.errormessages.noPurchasePossible"))};
            }

            if (inputBlocker != null) {
                inputBlocker.Deactivate();
            }


        }
    }
}
