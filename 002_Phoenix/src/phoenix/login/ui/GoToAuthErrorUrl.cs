/*
 * When GoToUrl is called, opens the login view state's error URL through the required WebURL
 * component, or only logs a warning without a model or URL.
 */
using UnityEngine;
using solnerex.core.ui;

namespace phoenix.login.ui {
    [RequireComponent(typeof(WebURL))]
    class GoToAuthErrorUrl : Subscriber<data.LoginViewState> {

        public void GoToUrl() {
            if (model == null || string.IsNullOrEmpty(Model.MessageUrl)) {
                Debug.LogWarning("No valid error url.");
                return;
            }
            GetComponent<WebURL>().OpenURL(Model.MessageUrl);
        }
    }
}
