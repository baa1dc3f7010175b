using GameServer;
using phoenix.data.profile.changepassword;
using phoenix.platform.providers;
using phoenix.preferences;
using Phoenix.Tests.UI;
using solnerex.core.platform;
using solnerex.core.platform.providers;
using solnerex.core.session;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// The change-password dialog sends the passwords through the game's platform provider to the platform.
    public class ChangePasswordTests : UiTest
    {
        readonly Platform platform;
        readonly PhoenixPlatformProvider provider;
        readonly ChangePasswordDialogController dialog;
        readonly InputField oldPassword, newPassword1, newPassword2;
        readonly Text error, body;

        public ChangePasswordTests()
        {
            // This test uses only the platform, not a gateway. Bob's token must be obtained before
            // the dialog can change his password.
            platform = StartPlatform();
            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            PlatformProvider.ClearToken();
            provider = Create<PhoenixPlatformProvider>();
            Create<SessionProvider>();
            var status = ApiStatus.STATUS_UNKNOWN;
            Run(provider.GetToken(platform.Url + "/account/v1/phoenix/token", "bob", "builder", (s, e) => status = s));
            Assert.Equal(ApiStatus.STATUS_OK, status);

            // The view stays inactive while its fields are wired. Unity does not run Awake or
            // OnEnable on an inactive object, so the controller starts with every reference set.
            var view = new GameObject("ChangePasswordDialog");
            view.SetActive(false);
            oldPassword = new GameObject("old").AddComponent<InputField>();
            newPassword1 = new GameObject("new1").AddComponent<InputField>();
            newPassword2 = new GameObject("new2").AddComponent<InputField>();
            error = new GameObject("error").AddComponent<Text>();
            body = new GameObject("body").AddComponent<Text>();
            dialog = view.AddComponent<ChangePasswordDialogController>();
            Set(dialog, "OldPasswordInput", oldPassword);
            Set(dialog, "NewPasswordInput1", newPassword1);
            Set(dialog, "NewPasswordInput2", newPassword2);
            Set(dialog, "ErrorHeader", error);
            Set(dialog, "ProgressDialog", new GameObject("progress"));
            Set(dialog, "ProgressHeader", new GameObject("header").AddComponent<Text>());
            Set(dialog, "ProgressBody", body);
            Set(dialog, "ProgressCloseButton", new GameObject("close"));
            view.SetActive(true);
        }

        public override void Dispose()
        {
            // Unlike ServerTest, this class disposes the UI engine before it stops the platform.
            base.Dispose();
            platform.Stop().Wait();
            PlatformProvider.ClearToken();
            Prefs.Reset();
        }

        string save(string old, string new1, string new2)
        {
            oldPassword.text = old;
            newPassword1.text = new1;
            newPassword2.text = new2;
            // The body is cleared so the wait ends on a fresh answer and not on a previous one. If
            // nothing arrives within 5 s, the empty text is returned.
            body.text = string.Empty;
            dialog.SaveClicked();
            EngineLoop.RunUntil(() => body.text != string.Empty && body.text != L.LT("landing.passwordchange.saving.header.label"), 5f);
            return body.text;
        }

        [Fact]
        public void TheRightOldPasswordChangesItAndAWrongOneIsRefused()
        {
            // Mismatched new passwords are rejected locally, in the error header, before any
            // request is sent.
            newPassword1.text = "digger";
            newPassword2.text = "nope";
            dialog.SaveClicked();
            Assert.Equal(L.LT("landing.passwordchange.newpasswordmismatch.label"), error.text);

            Assert.Contains(L.LT("Error.Accounts.WrongCredentials"), save("wrong", "digger", "digger"));
            // A wrong old password leaves the stored password unchanged.
            Assert.Equal("builder", platform.Accounts.Find("bob").Password);

            Assert.Equal(L.LT("landing.passwordchange.saving.success.body.label"), save("builder", "digger", "digger"));
            Assert.Equal("digger", platform.Accounts.Find("bob").Password);
        }
    }
}
