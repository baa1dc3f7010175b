using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.data.composition;
using phoenix.commerce.commands;
using phoenix.data;
using phoenix.data.basic;
using phoenix.localization;
using phoenix.rewards;
using solnerex.core;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using phoenix.UI.prompt.commands;
using phoenix.analytics;
using phoenix.founderspacks;
using phoenix.rewards.commands;
using solnerex.core.products;
using phoenix.UI.globalNav;

namespace phoenix.commerce.external {
    /// <summary>
    /// Buy button for one external product. It can return to a caller-supplied state after a
    /// purchase.
    /// </summary>
    public class ExternalProductRenderer : Subscriber<ExternalProductData> {

        /// <summary>
        /// This is a one-shot action. It is cleared after use, so later purchases fall back to the
        /// landing scene unless it is set again.
        /// </summary>
        Command OnRestoreCurrentState;

        public void SetRestoreState(Command action) {
            OnRestoreCurrentState = action;
        }

        public void Buy() {
            buyAndRestoreState().Execute() ;
        }

        /// <summary>
        /// The order is purchase, completion, rewards, then restoring state. If RewardsResult is
        /// null, neither the restore action nor the scene change runs.
        /// </summary>
        IEnumerator buyAndRestoreState() {
            var buyCmd = new PurchaseExternalProduct(Model.Identifier);
            yield return buyCmd;

            if (buyCmd.Status().Succeeded) {
                yield return new PurchaseCompleteCommand();

                // Show adition rewards since we are not in a flow
                if (buyCmd.RewardsResult != null) {

                    // NOTE: the sequence is A) display the rewards to player then B) display new state.

                    // NOTE: These rewards are NOT saved to player profile. This may NOT be viable for some other kind of rewards other than cards and gold.
                    yield return new PresentRewardsToPlayer(buyCmd.RewardsResult);

                    if (OnRestoreCurrentState != null) {
                        OnRestoreCurrentState.Execute();
                        OnRestoreCurrentState = null;
                    } else {
                        new SceneTransition(PhxScenes.Landing, string.Empty, string.Empty).Execute();
                    }
                }

            } else {
                yield return new PurchaseFailedCommand(buyCmd.Status());
            }
         }
    }

}
