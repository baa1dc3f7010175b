/*
 * Drives the login screen: on start it either shows a pending disconnect error or picks an
 * automatic login. Each login path builds a Login command, and RunLogin copies that command's
 * progress and outcome into the LoginViewState model and the animator flags. Prefs flags decide
 * which automatic path runs, and when IsSELROVIABuild is set errors go through
 * displayErrorAndThenQuit, which ends the application once the error is dismissed. A successful
 * login hands off to PostLoginTransition.
 */
using System;
using System.Collections;
using phoenix.init.data;
using phoenix.login;
using phoenix.login.commands;
using phoenix.login.data;
using phoenix.networking;
using phoenix.platform;
using phoenix.preferences;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.client;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.platform;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SubscriptionProvider))]
internal class LoginUI : Subscriber<LoginViewState> {
  private const string HideClickToStart = "Hide_ClickToStart";
  private const string LoginUIOutro = "LoginUI_Outro";
  private const string AutoLoginParam = "AutoLogin";

  [SerializeField] private LoginAuthForm authDialog;
  [SerializeField] private InputField usernameInput;
  [SerializeField] private InputField passwordInput;
  
  private Animator animator;

  protected override void start() {
    base.start();
    authDialog.gameObject.SetActive(false);
    
    GetComponent<SubscriptionProvider>().Data = new DataComposition(new[] {new LoginViewState()});
    animator = GetComponent<Animator>();

    authDialog.Initialize(Model.SavedUsername, Model.SavedPassword);

    // A disconnect error from a previous session takes priority: it is shown, automatic login is
    // skipped, and the monitor is reset after the message is copied into the model.
    string disconnectError = SessionMonitor.DisconnectError;
    if (!string.IsNullOrEmpty(disconnectError)) {
      Model.Message = disconnectError;
      Model.CurrentState = LoginViewType.Error;
      animator.SetBool(AutoLoginParam, false);
      animator.SetBool(HideClickToStart, true);

      FindObjectOfType<SessionMonitor>().Reset();

      if (Prefs.Instance.IsSELROVIABuild) {
        string msg = Model.Message;
        StartCoroutine(displayErrorAndThenQuit(errorState: LoginViewType.Error, error: msg));
      }
      return;
    }

    checkForAutoLogin();
  }

  /// <summary>
  /// Shows the error, then waits frame by frame until something moves CurrentState away from
  /// errorState; the error fields are then written back and the application is force-quit.
  /// </summary>
  private IEnumerator displayErrorAndThenQuit(LoginViewType errorState=LoginViewType.Error, string error="", string title="", string errorInfoUrl="") {
    Model.CurrentState = errorState;
    Model.Message = error;
    Model.Title = title;
    Model.MessageUrl = errorInfoUrl;
    
    while (Model.CurrentState == errorState) {
      yield return null;
    }
    
    Model.CurrentState = errorState;
    Model.Message = error;
    Model.Title = title;
    Model.MessageUrl = errorInfoUrl;

    Finder.FindOrThrow<ExitApplicationControl>().ForceQuit();
  }

  /// <summary>
  /// Tries automatic logins in a fixed order: command-line credentials (read only when
  /// IsSELROVIABuild is set), the remembered guest flag, a valid platform token, saved username and
  /// password, and finally just opening the dialog when StartUpData asks for it; if none applies,
  /// no login starts.
  /// </summary>
  private void checkForAutoLogin() {
    // With remember-me off, stored credentials are deleted before any path can use them.
    if (!Prefs.Instance.RememberUser.Get()) {
      Prefs.Instance.RememberedUser.Delete();
      Prefs.Instance.RememberedPassword.Delete();
    }
    
    long gasUserID = 0;
    string gasToken = string.Empty;
    if (Prefs.Instance.IsSELROVIABuild) {
      var cmdLine = Finder.FindOrThrow<AppPersistenceObject>().AppPersistentData.GetOne<CommandLineData>();
      gasUserID = cmdLine.GASUserID;
      gasToken = cmdLine.GASAuthToken;
    }
    
    // Needs both a nonzero ID and a non-empty token; outside that build they stay 0 and empty, so
    // this branch never runs.
    if (gasUserID != 0 && !string.IsNullOrEmpty(gasToken)) {
      PerformGASLogin(gasUserID, gasToken);
      animator.SetBool(AutoLoginParam, true);
    }
    else if (Prefs.Instance.AutoLoginGuest.Get()) {
      PerformGuestLogin();
      animator.SetBool(AutoLoginParam, true);
    }
    else if (PlatformProvider.Token.IsValid()) {
      // When the token belongs to a user other than the saved one, the remembered name is replaced
      // only if remember-me is on and AutoLoginUsername is empty, and any saved password is
      // deleted.
      if (Model.SavedUsername != PlatformProvider.Token.Username) {
        if (Prefs.Instance.RememberUser.Get() && string.IsNullOrEmpty(Prefs.Instance.AutoLoginUsername.Get().Get()))
          Prefs.Instance.RememberedUser.Set(PlatformProvider.Token.Username);
        
        if (Model.SavedPassword != null)
          Prefs.Instance.RememberedPassword.Delete();
      }
      
    usernameInput.text = PlatformProvider.Token.Username ?? string.Empty;
    passwordInput.text = string.Empty;
    
    PerformLogin();
    animator.SetBool(AutoLoginParam, true);

    }
    else if (!string.IsNullOrEmpty(Model.SavedUsername) && !string.IsNullOrEmpty(Model.SavedPassword)) {
      usernameInput.text = Model.SavedUsername ?? string.Empty;
      passwordInput.text = Model.SavedPassword ?? string.Empty;
      
      PerformLogin();
      animator.SetBool(AutoLoginParam, true);
    }
    else if (Finder.FindOrThrow<AppPersistenceObject>().AppPersistentData.GetOne<StartUpData>().AutoShowLoginDialog) {
      authDialog.gameObject.SetActive(true);
      animator.SetBool(HideClickToStart, true);
    }
  }

  public void ShowCampaignIntroText() {
    animator.SetBool(LoginUIOutro, true);
  }

  public void PerformGuestLogin() {
    CommandUtil.Execute(RunLogin(new Login(connection => new AuthenticateAsGuest(connection))));
  }

  /// <summary>
  /// Does nothing unless both fields hold text; otherwise it hides the dialog and logs in.
  /// </summary>
  public void Event_LoginIfCredentialsProvided() {
    if (!string.IsNullOrEmpty(usernameInput.text) && !string.IsNullOrEmpty(passwordInput.text)) {
      authDialog.gameObject.SetActive(false);
      PerformLogin();
    }
  }

  public void PerformLogin() {
    // The lambda reads the text fields when Login invokes it, but the SaveCredentials arguments
    // are read now, when PerformLogin runs; SaveCredentials is chained on the condition that
    // login.Error stays empty.
    var login = new Login(connection => new Authenticate(connection, usernameInput.text,
                                                         passwordInput.text));
    CommandUtil.Execute(RunLogin(login)
                          .Then(x => string.IsNullOrEmpty(login.Error), new SaveCredentials(usernameInput.text,
                                                                                            passwordInput.text)));
  }

  public void PerformGASLogin(long gasUserID, string gasAuthToken) {
    CommandUtil.Execute(RunLogin(new Login(connection => new AuthenticateWithGAS(connection, gasUserID, gasAuthToken))));
  }

  public void DoPostLoginTransition() {
    CommandUtil.Execute(new PostLoginTransition());
  }

  /// <summary>
  /// Runs the Login command and copies its Progress into the model every frame until it completes.
  /// It then checks an explicit error reason first, then an ordinary Error, and runs the post-login
  /// transition only when neither is set.
  /// </summary>
  public IEnumerator RunLogin(Login login) {
    animator.SetBool(HideClickToStart, true);

    CommandUtil.Execute(login);
    while (!login.Completed) {
      Model.Message = login.Progress;
      Model.CurrentState = LoginViewType.Progress;
      yield return null;
    }

    if (!string.IsNullOrEmpty(login.ExplicitErrorReason.Error)) {
      switch ( login.ExplicitErrorReason.Error ) {
        // A client version mismatch shows the mobile or desktop upgrade text; outside
        // IsSELROVIABuild its callback runs only after the message is cleared.
        case "com.zalnetecdigital.connection.service.ClientVersionNoMatch":
          if (PhoenixPlatformUtil.CurrentPlatformIsMobile) {
            Model.Message = L.LT( "error.upgradeclientmobile.body" );
          } else {
            Model.Message = L.LT( "error.upgradeclient.body" );
          }
          Model.CurrentState = LoginViewType.Error;
          if (Prefs.Instance.IsSELROVIABuild) {
            string msg = Model.Message;
            StartCoroutine(displayErrorAndThenQuit(errorState: LoginViewType.Error, error: msg));
          } else {
            CommandUtil.Execute(callCallbackOnClose(login.ExplicitErrorReason.Callback));
          }
          break;
        default:
          Model.Message = L.LT( login.ExplicitErrorReason.Error );
          Model.CurrentState = LoginViewType.Error;
          if (Prefs.Instance.IsSELROVIABuild) {
            string msg = Model.Message;
            StartCoroutine(displayErrorAndThenQuit(errorState: LoginViewType.Error, error: msg));
          }
          break;
      }
      // Both failure branches reset these animator flags to false, undoing the true value set when
      // login began.
      animator.SetBool(AutoLoginParam, false);
      animator.SetBool(HideClickToStart, false);
    } else if (!string.IsNullOrEmpty(login.Error)) {
      if (login.HasAuthError ) {
        // An authentication failure deletes only the remembered password, not the username.
        Prefs.Instance.RememberedPassword.Delete();
        LoginViewType viewType = LoginViewType.Error;
        string message = login.Error;
        string url = login.ErrorInfoUrl;
        string title = string.Empty;

        // Warning also gets a localized header as its title; any unlisted error type keeps the
        // plain Error view.
        switch (login.AuthErrorType) {
          case AuthenticationCommand.ErrorTypes.Error:
            viewType = LoginViewType.Error;
            break;
          case AuthenticationCommand.ErrorTypes.ErrorWithUrl:
            viewType = LoginViewType.ErrorWithUrl;
            break;
          case AuthenticationCommand.ErrorTypes.Warning:
            title = L.LT("login.notice.header.label");
            viewType = LoginViewType.Warning;
            break;
        }

        // In IsSELROVIABuild the coroutine sets all four model fields itself before waiting to
        // quit.
        if (Prefs.Instance.IsSELROVIABuild)
          StartCoroutine(displayErrorAndThenQuit(errorState: viewType, error: message, errorInfoUrl: url, title: title));
        else{
          Model.CurrentState = viewType;
          Model.Message = message;
          Model.MessageUrl = url;
          Model.Title = title;
        }
      }else {
        Model.Message = login.Error;
        Model.CurrentState = LoginViewType.Error;
        if (Prefs.Instance.IsSELROVIABuild) {
          string msg = Model.Message;
          StartCoroutine(displayErrorAndThenQuit(errorState: LoginViewType.Error, error: msg));
        }
      }
      animator.SetBool(AutoLoginParam, false);
      animator.SetBool(HideClickToStart, false);
    } else {
      DoPostLoginTransition();
    }
  }

  /// <summary>
  /// Polls each frame until Model.Message is null or empty, then runs the callback; for the
  /// version-mismatch error this is Login's store-page callback.
  /// </summary>
  private IEnumerator callCallbackOnClose(Action callback) {
    while (!string.IsNullOrEmpty(Model.Message)) {
      yield return null;
    }
    callback();
  }
}
