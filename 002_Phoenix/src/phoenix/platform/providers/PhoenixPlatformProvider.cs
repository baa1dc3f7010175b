/*
 * ChangePassword starts a coroutine on the provider that POSTs a JSON body with the account token
 * and both passwords to the auth URL from preferences plus the password path. It then calls the
 * callback once, with (true, null) on success or (false, a localization key) on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using solnerex.core.platform;
using solnerex.core.platform.providers;
using phoenix.preferences;
using UnityEngine.Networking;

namespace phoenix.platform.providers
{
    /// The game's platform: the framework's, and the change of the account's password.
    public class PhoenixPlatformProvider : PlatformProvider
    {
        const string PasswordEndPoint = "/account/v1/phoenix/password";

        /// POSTs the old and new password with the account's token; the callback gets success, else the error's localization key.
        public void ChangePassword(string oldPassword, string newPassword, Action<bool, string> callback)
        {
            StartCoroutine(changePassword(oldPassword, newPassword, callback));
        }

        IEnumerator changePassword(string oldPassword, string newPassword, Action<bool, string> callback)
        {
            // TokenString is the token the base provider holds for the signed-in account.
            var body = new Dictionary<string, string> { { "token", TokenString }, { "oldPassword", oldPassword }, { "newPassword", newPassword } };
            var post = new UnityWebRequest(Prefs.Instance.PlatformAuthURL.Get() + PasswordEndPoint);
            post.method = "POST";
            post.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body.ToJSON()));
            post.downloadHandler = new DownloadHandlerBuffer();
            yield return post.Send();
            // Only a request without a transport error and with exactly the STATUS_OK code counts
            // as success; any other code goes to the error path.
            if (!post.isError && post.responseCode == (long)ApiStatus.STATUS_OK)
            {
                callback(true, null);
                yield break;
            }
            AuthResponseError error = null;
            // A body that cannot be read as an AuthResponseError is ignored, so the callback still
            // runs with the generic key.
            try { error = post.downloadHandler.text.Deserialize<AuthResponseError>(); } catch (Exception) {}
            callback(false, error != null && error.LocKey != null ? error.LocKey : "Error.Accounts.Unknown");
        }
    }
}
