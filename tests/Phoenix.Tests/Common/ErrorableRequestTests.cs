/*
 * Runs an ErrorableRequest subclass against a fake asynchronous session and checks how it ends.
 * The constructor initializes the session provider, starts the request as a coroutine and runs one
 * frame, by which time GetSteamUserInfo has been written. Each test then feeds the session a
 * SteamUserInfo answer, the failure message type, or a logout, and checks the request's Response,
 * Error and Status. A failure message arriving after the answer leaves the finished request
 * unchanged.
 */
using phoenix.avatarChoice.messages.incoming;
using phoenix.command;
using phoenix.commerce.external.steamStore.messages.incoming;
using phoenix.commerce.external.steamStore.messages.outgoing;
using solnerex.core;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Common
{
    public class ErrorableRequestTests : TestEngine
    {
        /// A request as the game writes them: it sends, then waits for its answer, its error or the end of the session.
        class SteamInfoRequest : ErrorableRequest<SteamUserInfo, PhoenixSetAccountAvatarFailure>
        {
            /// <summary>
            /// Called by the base request when it runs; the written message is what the first test
            /// reads back from the session.
            /// </summary>
            protected override void sendRequest()
            {
                Session.Write(new GetSteamUserInfo { SteamID = 7 });
            }

            /// <summary>
            /// The base request turns this text into its error; the second test finds it in
            /// Status().Exception.Message.
            /// </summary>
            protected override string getErrorMessage(PhoenixSetAccountAvatarFailure msg)
            {
                return msg.Message;
            }
        }

        readonly AsyncWargSession session = new AsyncWargSession();
        readonly SessionProvider provider;
        readonly SteamInfoRequest request = new SteamInfoRequest();

        public ErrorableRequestTests()
        {
            provider = Create<SessionProvider>();
            // The provider gets its session before the coroutine starts, so sendRequest has a
            // session to write to.
            provider.Initialize(session);
            Create<CoroutineHost>().StartCoroutine(request);
            EngineLoop.Frame();
        }

        [Fact]
        public void ARequestWaitsForItsAnswer()
        {
            string json;
            // The message the request wrote is taken from the fake session's outgoing queue.
            Assert.True(session.TryTakeOutgoing(out json));
            Assert.Contains("\"type\":\"GetSteamUserInfo\"", json);
            EngineLoop.Frame();
            // A frame with no answer leaves the request waiting.
            Assert.False(request.Completed);

            session.Receive("{\"type\":\"SteamUserInfo\",\"country\":\"NZ\"}");
            Assert.True(EngineLoop.RunUntil(() => request.Completed, 2));
            Assert.Equal("NZ", request.Response.Country);
            // An answered request reports ErrorInfo.NONE.
            Assert.Equal(ErrorInfo.NONE, request.Status());

            // A failure after completion must not turn the finished request into an error.
            session.Receive("{\"type\":\"PhoenixSetAccountAvatarFailure\",\"msg\":\"late\"}");
            EngineLoop.Frame();
            Assert.Null(request.Error);
        }

        [Fact]
        public void AnErrorMessageFailsTheRequest()
        {
            session.Receive("{\"type\":\"PhoenixSetAccountAvatarFailure\",\"msg\":\"Not allowed\"}");
            Assert.True(EngineLoop.RunUntil(() => request.Completed, 2));
            Assert.Null(request.Response);
            Assert.Equal("Not allowed", request.Status().Exception.Message);
        }

        [Fact]
        public void TheEndOfTheSessionFailsTheRequest()
        {
            // Ending the session while waiting fails the request; the expected error text carries
            // the enum name of the reason.
            provider.Terminate(WargSession.DisconnectReasons.RequestedLogout);
            Assert.True(EngineLoop.RunUntil(() => request.Completed, 2));
            Assert.Equal("Disconnected: RequestedLogout", request.Error);
            Assert.NotEqual(ErrorInfo.NONE, request.Status());
        }
    }
}
