/*
 * Builds a queue screen by hand around AnimateQueueState and LeaveQueue, then has alice request a
 * casual match with her Embers deck and leave the queue. Private fields of AnimateQueueState are
 * set by reflection: the estimate text, and a timer object that must become active when the queue
 * is entered. The screen is checked before the request, while queued and after the request is
 * cancelled. A frame passes each time so the components can follow the queue state.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.enums;
using phoenix.play.commands;
using phoenix.play.ui;
using solnerex.core.commands;
using solnerex.core.deck;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// The queue's screen while alice waits in the casual queue of the servers' stand-in: its animator's InQueue, the
    /// server's estimated wait, the leave button usable only in the queue, which calls the request off.
    public class QueueScreenTests : Server.ServerTest
    {
        [Fact]
        public void TheQueueShowsTheServersEstimateAndItsLeaveButtonCallsTheRequestOff()
        {
            LogIn("alice", "wonderland");
            var screen = new GameObject("queue");
            screen.AddComponent<Animator>();
            var estimate = new GameObject("estimate").AddComponent<Text>();
            var timer = new GameObject("timer");
            // Starts inactive, so its activation later shows that the queue was entered.
            timer.SetActive(false);
            var leave = new GameObject("leave");
            var group = leave.AddComponent<CanvasGroup>();
            leave.AddComponent<LeaveQueue>();
            var status = screen.AddComponent<AnimateQueueState>();
            typeof(AnimateQueueState).GetField("estimatedTimeText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(status, estimate);
            typeof(AnimateQueueState).GetField("activeWhenQueueEntered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(status, new List<GameObject> { timer });
            EngineLoop.Frame();
            Assert.False(screen.GetComponent<Animator>().GetBool("InQueue"));
            // Outside the queue, the leave button's CanvasGroup is not interactable.
            Assert.False(group.interactable);

            var embers = Decks.Find().All.Values.First(d => d.Name == "Embers");
            var request = new RequestMatch(embers.ToSerializableDeck(), QueueName.PhoenixOneVsOneCasual, GameModes.Casual);
            CommandUtil.Execute(request);
            // The leave button becoming interactable is the sign that the queue was entered; the
            // next frame lets the animator and the text catch up.
            Assert.True(EngineLoop.RunUntil(() => group.interactable, 5f), "the queue was not entered");
            EngineLoop.Frame();
            Assert.True(screen.GetComponent<Animator>().GetBool("InQueue"));
            Assert.True(timer.activeSelf);
            // The server's estimated wait of thirty seconds is shown with a leading tilde.
            Assert.Equal("~00:30", estimate.text);

            leave.GetComponent<LeaveQueue>().Leave();
            Assert.True(EngineLoop.RunUntil(() => request.Completed, 5f), "the request was not called off");
            // The request ends with the status Cancelled instead of a match.
            Assert.Equal(solnerex.core.matchmaking.Statuses.Cancelled, request.RequestState.Status);
            EngineLoop.Frame();
            Assert.False(screen.GetComponent<Animator>().GetBool("InQueue"));
            Assert.False(group.interactable);
        }
    }
}
