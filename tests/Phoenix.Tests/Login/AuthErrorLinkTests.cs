/*
 * Checks that GoToAuthErrorUrl opens a page only once the error state carries a MessageUrl. The
 * state is read from the provider above the link. Console output is captured because each attempt
 * shows up there, either as "No valid error url." or as an "OpenURL <url>" line.
 */
using System;
using System.IO;
using phoenix.login.data;
using phoenix.login.ui;
using solnerex.core.data.composition;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// The login screen's link from an error to the page that explains it.
    public class AuthErrorLinkTests : TestEngine
    {
        [Fact]
        public void TheLinkOpensTheErrorsPageOnlyWhenTheErrorHasOne()
        {
            var provider = Create<SubscriptionProvider>();
            var state = new LoginViewState { CurrentState = LoginViewType.ErrorWithUrl, Message = "Your account is locked." };
            provider.Data = new DataComposition(state);
            var link = new GameObject("info link");
            link.transform.SetParent(provider.transform);
            var goToUrl = link.AddComponent<GoToAuthErrorUrl>();
            EngineLoop.Frame();

            var log = new StringWriter();
            var console = Console.Out;
            // The console is restored in finally so that later tests write to the real console
            // even if GoToUrl throws.
            Console.SetOut(log);
            try
            {
                goToUrl.GoToUrl();
                // The state object is changed in place; it is the same instance the provider
                // holds, so Data is not set again.
                state.MessageUrl = "http://127.0.0.1:27401/account/locked";
                goToUrl.GoToUrl();
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("No valid error url.", log.ToString());
            Assert.Contains("OpenURL http://127.0.0.1:27401/account/locked", log.ToString());
            // Splitting on "OpenURL" gives one more piece than there are matches. Exactly one
            // match proves the first call opened nothing.
            Assert.Equal(1, log.ToString().Split("OpenURL").Length - 1);
        }
    }
}
