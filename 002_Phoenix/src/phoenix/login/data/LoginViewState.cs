/*
 * Versioned state for the login view. Each setter marks the component dirty only when the value
 * actually changes, so assigning the same value again does not mark it dirty. The saved
 * credentials are not stored here but read from preferences on every access.
 */
using solnerex.core.data.composition;
using phoenix.preferences;

namespace phoenix.login.data
{
   /// What the login screen shows: idle, progress or an error (its text, title and info link), and the remembered credentials.
   public class LoginViewState : VersionedDataComponent
   {
      private LoginViewType currentState = LoginViewType.Idle;
      private string message;
      private string title;
      private string messageUrl;

      public LoginViewType CurrentState
      {
         get { return currentState; }
         set { if (currentState != value) { currentState = value; markDirty(); } }
      }

      public string Message
      {
         get { return message; }
         set { if (message != value) { message = value; markDirty(); } }
      }

      public string Title
      {
         get { return title; }
         set { if (title != value) { title = value; markDirty(); } }
      }

      public string MessageUrl
      {
         get { return messageUrl; }
         set { if (messageUrl != value) { messageUrl = value; markDirty(); } }
      }

      public string SavedUsername
      {
         // Read through on each get, so changes written by SaveCredentials are returned without
         // marking this component dirty.
         get { return Prefs.Instance.RememberedUser.Get().Get(); }
      }

      public string SavedPassword
      {
         get { return Prefs.Instance.RememberedPassword.Get().Get(); }
      }
   }

   public enum LoginViewType
   {
      Idle,
      Progress,
      Error,
      ErrorWithUrl,
      Warning,
   }
}
