/*
 * Lets the player leave the matchmaking queue. Each frame, the attached CanvasGroup is made
 * interactable only while a request is in the queue, and Leave issues a RequestLeaveQueue command.
 */
using solnerex.core;
using UnityEngine;

using solnerex.core.commands;
using solnerex.core.matchmaking;
using solnerex.core.session;

using phoenix.play.commands;

namespace phoenix.play.ui
{
    public class LeaveQueue : MonoBehaviour
    {
        CanvasGroup canvasGroup;

        public LeaveQueue()
        : base()
        {
        }

        void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        void Update()
        {
            // Without a CanvasGroup interactability is never updated, though Leave still issues
            // the command.
            if (canvasGroup != null)
            {
                var matchmakingProvider = MatchmakingProvider.Find();
                canvasGroup.interactable = matchmakingProvider.Current != null && matchmakingProvider.Current.Status == Statuses.InQueue;
            }
        }

        public void Leave()
        {
          CommandUtil.Execute(new RequestLeaveQueue());
        }
    }
}
