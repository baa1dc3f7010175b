/*
 * Replaces Prefs.LanguageSet with a constant "RU" by reflection and registers text and OK prompt
 * views before each test runs EnforceValidSELROVIAUserScreenName. answer waits for the text
 * prompt, resolves it with a name and returns the screenName of the PhoenixSetScreenName message
 * sent. dismissError waits for the OK prompt, closes it and returns its message. After an error
 * the command asks again, and it completes once AccountPropertiesUpdated carries the chosen name.
 */
using System.Reflection;
using phoenix.login.commands;
using phoenix.preferences;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using solnerex.core.commands;
using solnerex.core.settings.constant;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// On the SELROVIA build a player with a temporary screen name is asked for a name until the server takes one.
    public class ScreenNameTests : SessionTest
    {
        readonly GenericPrompter prompter;

        public ScreenNameTests()
        {
            Prefs.Reset();
            // The SELROVIA build is this build with its language set fixed to RU.
            typeof(Prefs).GetField("LanguageSet").SetValue(Prefs.Instance, new ConstantSettingDefinition<string>("RU"));
            prompter = Prompter(new[] { PhoenixModalScope.Application }, View("TextPromptWithData"), View("OkPrompt"));
        }

        public override void Dispose()
        {
            Prefs.Reset();
            base.Dispose();
        }

        string answer(string name)
        {
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is TextPromptWithData));
            ((TextPromptWithData)prompter.CurrentPrompt).Resolve(name);
            return (string)AwaitSent("PhoenixSetScreenName")["screenName"];
        }

        string dismissError()
        {
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is OkPrompt));
            var error = (OkPrompt)prompter.CurrentPrompt;
            error.Dismiss();
            return error.ShownMessage.DisplayText;
        }

        [Fact]
        public void ATemporaryNameIsReplacedByOneTheServerAccepts()
        {
            // A login name with the temp_ prefix is treated as temporary, while the plain name in
            // AValidNameIsLeftAlone is not.
            LogIn("temp_1001");
            var enforce = new EnforceValidSELROVIAUserScreenName();
            enforce.Execute();

            Assert.Equal("Ada", answer("Ada"));
            // The server rejects the name with a $$$-wrapped key, which the prompt shows
            // translated.
            Session.Receive("{\"type\":\"PhoenixScreenNameError\",\"error\":\"$$$login.selectusername.error.message.generic$$$\"}");
            Assert.Equal("That name cannot be used. Please choose another.", dismissError());

            Assert.Equal("Ada", answer("Ada"));
            // Leaving the request unanswered for 301 frames yields the timeout message, after
            // which the command asks again.
            Frames(301);
            Assert.Equal("The server did not answer in time. Please try again.", dismissError());

            Assert.Equal("Ada Lovelace", answer("Ada Lovelace"));
            // An update carrying the requested name completes the command and leaves no prompt
            // open.
            Session.Receive("{\"type\":\"AccountPropertiesUpdated\",\"attributes\":[" + ScreenName("Ada Lovelace") + "]}");
            Assert.True(EngineLoop.RunUntil(() => enforce.Completed));
            Assert.False(prompter.IsPrompting);
        }

        [Fact]
        public void TheSessionEndingWhileWaitingIsAGenericError()
        {
            LogIn("temp_1001");
            new EnforceValidSELROVIAUserScreenName().Execute();
            answer("Ada");
            // A disconnect during the wait produces the same generic message as a rejected name.
            Session.Disconnect(solnerex.core.wargServer.WargSession.DisconnectReasons.SERVER_ERROR);
            Assert.Equal("That name cannot be used. Please choose another.", dismissError());
        }

        [Fact]
        public void AValidNameIsLeftAlone()
        {
            LogIn("Ada");
            var enforce = new EnforceValidSELROVIAUserScreenName();
            enforce.Execute();
            Assert.True(EngineLoop.RunUntil(() => enforce.Completed));
            // A name that is already valid sends nothing to the server.
            Assert.Empty(Sent());
        }
    }
}
