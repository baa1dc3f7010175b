/*
 * Checks two things against the SessionTest session. A requested logout ends the session with the
 * RequestedLogout reason, and a component that fires by login state switches from its logged-in
 * event to its logged-out event. A ConnectionDenied message from the server raises an
 * application-scope OK prompt whose title and body are localized.
 */
using System.Collections.Generic;
using phoenix.login.ui;
using phoenix.network;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// Logging out, the events that differ with the login state, and the server denying the connection.
    public class DisconnectTests : SessionTest
    {
        [Fact]
        public void LoggingOutEndsTheSessionAndTheSessionDependentEventsFollow()
        {
            // Records which of the two menu events fired, in order, so one list covers the state
            // both before and after the logout.
            var fired = new List<string>();
            var menu = Create<FireSessionDependentUnityEvent>();
            var loggedIn = new UnityEvent();
            loggedIn.AddListener(() => fired.Add("in"));
            var loggedOut = new UnityEvent();
            loggedOut.AddListener(() => fired.Add("out"));
            Set(menu, "loggedInEventToFire", loggedIn);
            Set(menu, "loggedOutEventToFire", loggedOut);
            var reasons = new List<WargSession.DisconnectReasons>();
            // Collects every Disconnected reason the provider raises, so comparing the whole list
            // also proves there was exactly one disconnect.
            Provider.AddListener<SessionProvider.Disconnected>(d => reasons.Add(d.Reason));
            Frames(1);

            // Called while still logged in, so it should fire the logged-in event ("in").
            menu.Event_FireSubEvent();
            Create<DisconnectBehaviour>().Disconnect();
            Frames(1);
            // Called after Disconnect and a frame, so it should now fire the logged-out event
            // ("out").
            menu.Event_FireSubEvent();

            Assert.Equal(new[] { WargSession.DisconnectReasons.RequestedLogout }, reasons);
            Assert.False(Session.Connected);
            Assert.Equal(new[] { "in", "out" }, fired);
        }

        [Fact]
        public void ADeniedConnectionShowsTheServersReason()
        {
            // The denial prompt needs a prompter listening at Application scope with an OkPrompt
            // view, or nothing could show it.
            var prompter = Prompter(new[] { PhoenixModalScope.Application }, View("OkPrompt"));
            Frames(1);

            // The reason arrives as a key wrapped in $$$ markers, and the assertions below expect
            // its translated text, not the raw key.
            Session.Receive("{\"type\":\"ConnectionDenied\",\"reason\":\"$$$session.disconnect.dberror$$$\"}");

            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            var shown = (OkPrompt)prompter.CurrentPrompt;
            Assert.Equal("The server could not reach its data. Please try again later.", shown.ShownMessage.DisplayText);
            Assert.Equal("Connection denied", shown.ShownTitle.DisplayText);
        }
    }
}
