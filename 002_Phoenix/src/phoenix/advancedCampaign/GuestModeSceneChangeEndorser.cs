/*
 * Denies the scene change request whenever the current account is a guest that is required to
 * register, and otherwise leaves the request alone. The handler finishes in a single step without
 * waiting.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using phoenix.account;
using phoenix.scenes;

namespace phoenix.advancedCampaign {
    public class GuestModeSceneChangeEndorser : SceneChangeHandler {
        protected override IEnumerator handle(SceneChangeRequest request) {
            AccountProvider actualAccountProvider = Finder.FindOrThrow<AccountProvider>();
            AccountComponent account = actualAccountProvider.Account;
            if (account.IsGuest() && account.IsRequiredToRegister()) {
                request.Deny();
            }

            yield break;
        }
    }
}
