/*
 * Keeps a UI button clickable only while the login view state is Idle: start caches the Button,
 * and dirtyUpdate sets interactable from the model.
 */
using phoenix.login.data;
using UnityEngine.UI;

namespace phoenix.login.ui {
  internal sealed class ProcessLoginButton : VersionedSubscriber<LoginViewState> {

    private Button button;

    public ProcessLoginButton() {
    }

    protected override void start() {
      button = GetComponent<Button>();
    }

    protected override void dirtyUpdate() {
      button.interactable = model.CurrentState == LoginViewType.Idle;
    }
  }
}
