/*
 * Checks that a platform error reaches the friend panel's DisplayPlatformError. Alice accepts an
 * invitation from an account that never sent one, and the hidden dialog must become active with
 * the platform's message in its text.
 */
using phoenix.social.ui;
using platformCore.friend;
using solnerex.core.commands;
using solnerex.core.localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// The platform's refusal (its socket's ServerError) shown in the friend panel's error dialog.
    public class PlatformErrorTests : Server.ServerTest
    {
        [Fact]
        public void AcceptingAnInvitationNobodySentShowsThePlatformsError()
        {
            LogIn("alice", "wonderland");
            var panel = new GameObject("friends");
            var dialog = new GameObject("error dialog");
            dialog.SetActive(false);
            var text = new GameObject("text").AddComponent<Text>();
            // The panel stays inactive while reflection sets the dialog and text fields, so the
            // component's enable code runs only once both are in place.
            panel.SetActive(false);
            var display = panel.AddComponent<DisplayPlatformError>();
            typeof(DisplayPlatformError).GetField("dialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(display, dialog);
            typeof(DisplayPlatformError).GetField("text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(display, text);
            panel.SetActive(true);

            CommandUtil.Execute(new AcceptFriendInvitation("1005")); // erin is a friend already: no invitation of hers waits
            Assert.True(EngineLoop.RunUntil(() => dialog.activeSelf, 5f), "no error shown");
            // The expected text is the platform's message passed through localization.
            Assert.Equal(L.LT("No invitation from account 1005"), text.text);
        }
    }
}
