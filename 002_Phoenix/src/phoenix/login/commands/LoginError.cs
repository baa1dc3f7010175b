using System;

namespace phoenix.login.commands
{
   /// <summary>
   /// Represents an error from the login process that should show up as a dialog.
   /// </summary>
   public struct LoginError
   {
      /// <summary>
      /// Error message key.
      /// </summary>
      public string Error;
      /// <summary>
      /// Optional callback to handle after the error dialog is dismissed.
      /// </summary>
      public Action Callback;

      /// <summary>
      /// Create a loginError with optional callback.
      /// </summary>
      public LoginError(string error, Action callback = null)
      {
         // A default LoginError has a null Error and a null Callback, so code using it must allow
         // for both.
         Error = error;
         Callback = callback;
      }
   }
}
