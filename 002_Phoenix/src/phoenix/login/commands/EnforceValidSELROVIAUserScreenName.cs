/*
 * For SELROVIA builds only, keeps asking the player for a screen name while the account's screen
 * name still starts with the temporary prefix. Each round shows a text prompt, sends the entered
 * name to the session, waits for either an account-properties update or a screen-name error, and
 * shows an error prompt on timeout, failure or discard before checking the name again.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.account.messages.incoming;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.session.commands;
using solnerex.core.localization;
using phoenix.account.messages;
using phoenix.attributes;
using phoenix.preferences;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;

namespace phoenix.login.commands {
    public class EnforceValidSELROVIAUserScreenName : Command {
        const string TempUserNamePrefix = "temp_";
        const float SetScreenNameTimeout = 10f;

        protected override IEnumerator execute() {
            if (!Prefs.Instance.IsSELROVIABuild) {
                Debug.LogError("Trying to enforce SELROVIA screen name rules while the client is not configured for SELROVIA.");
                yield break;
            }
            
            AccountProvider accountProvider = Finder.FindOrThrow<AccountProvider>();
            // Waits one frame at a time, because the loop below reads attributes from the account.
            while (!accountProvider.Initialized) {
                yield return null;
            }

            // Re-read after every round, so the loop ends only once the account's screen name
            // attribute no longer starts with temp_; a name like temp_123 keeps the player in the
            // loop.
            while (accountProvider.Account.GetAttribute<string>(PhoenixAttributes.ScreenName).Value.StartsWith(TempUserNamePrefix)) {

                // The validator rejects only empty input; any other rejection arrives as the error
                // response handled below.
                TextPromptWithData screenNamePrompt = new TextPromptWithData(
                    new LocalizedString("login.selectusername.message"),
                    new LocalizedString("login.selectusername.submit"),
                    new LocalizedString(string.Empty),
                    new LocalizedString("login.selectusername.title"),
                    (input) => !string.IsNullOrEmpty(input));

                yield return new DisplayPhoenixPrompt(PhoenixModalScope.Application, screenNamePrompt);
                
                // The entered text is sent unchanged; AccountPropertiesUpdated is the expected
                // reply and PhoenixScreenNameError the failure reply.
                WriteToSessionAndAwaitResponse<AccountPropertiesUpdated, PhoenixScreenNameError> setScreenName = new WriteToSessionAndAwaitResponse<AccountPropertiesUpdated, PhoenixScreenNameError>(SessionProvider.Find(), new PhoenixSetScreenName(screenNamePrompt.Result), null, null);
                // The write runs inside PrompterUtil.WhileRidingDirty in the logged-in-session
                // scope and is interrupted after SetScreenNameTimeout, ten seconds.
                yield return PrompterUtil.WhileRidingDirty(new InterruptableCommand(setScreenName).InterruptAfter(SetScreenNameTimeout), PhoenixModalScope.LoggedInSession);

                OkPrompt errorPrompt = null;
                // FAILED shows the error from the failure response cast to a LocalizedString; the
                // other two results use fixed keys. Any other result shows nothing and the loop
                // re-checks the name.
                switch(setScreenName.ResponseResult) {
                    case SessionResponseResult.TIMED_OUT:
                        errorPrompt = new OkPrompt(new LocalizedString("login.selectusername.error.message.timeout"), new LocalizedString("login.selectusername.error.title"));
                        break;
                    case SessionResponseResult.FAILED:
                        errorPrompt = new OkPrompt((LocalizedString)setScreenName.FailureResponse.Error, new LocalizedString("login.selectusername.error.title"));
                        break;
                    case SessionResponseResult.DISCARDED:
                        errorPrompt = new OkPrompt(new LocalizedString("login.selectusername.error.message.generic"), new LocalizedString("login.selectusername.error.title"));
                        break;
                    default:
                        //Success. No error to show.
                        break;
                }

                if (errorPrompt != null) {
                    yield return new DisplayPhoenixPrompt(PhoenixModalScope.Application, errorPrompt);
                }
            }
        }
    }
}
