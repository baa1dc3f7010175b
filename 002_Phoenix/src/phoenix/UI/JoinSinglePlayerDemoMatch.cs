/*
 * Starts a single-player demo match on a UI call by running the match request, then PlayMatch
 * after it.
 */
using phoenix.play.commands;
using phoenix.match.commands;
using UnityEngine;
using solnerex.core.commands;

namespace phoenix.UI {
    public class JoinSinglePlayerDemoMatch : MonoBehaviour {
        public void RequestMatch() {
            CommandUtil.Execute(new RequestSinglePlayerDemoMatchCommand().Then(new PlayMatch()));
        }
    }
}
