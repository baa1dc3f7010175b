/*
 * Login dialog with username and password fields and a remember-me toggle. LoginUI fills the
 * fields through Initialize, and the toggle handler saves the remember preference, clearing the
 * stored username and password once it is off.
 */
using phoenix.preferences;
using UnityEngine;
using UnityEngine.UI;

public class LoginAuthForm : AnimatedDialogRenderer
{
  [SerializeField] private InputField userInput, pwInput;
  [SerializeField] private Toggle saveToggle;

  private void Start() {
    saveToggle.isOn = Prefs.Instance.RememberUser.Get();
    if (!Application.isMobilePlatform) {	//Mobile keyboard shows currently when we don't want it to now.
      userInput.Select();
    }
  }

  public void Initialize(string username, string password) {
    userInput.text = username ?? string.Empty;
    pwInput.text = password ?? string.Empty;
  }

  public void handleSaveToggle() {
    Prefs.Instance.RememberUser.Set(saveToggle.isOn);
    // Checks the value read back from Prefs, not the toggle itself.
    if ((bool) Prefs.Instance.RememberUser.Get() == false) {
      Debug.Log("Forgetting credentials.");
      Prefs.Instance.RememberedUser.Set(string.Empty);
      Prefs.Instance.RememberedPassword.Set(string.Empty);
    }
  }
}
