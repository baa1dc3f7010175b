/*
 * A debug cheat, registered under the name "showtimers", that finds the scene's DebugTimer, logs
 * its name with the object as context, and activates it.
 */
using solnerex.core.commands;
using solnerex.core.cheats;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace phoenix.match.commands
{
    public class ShowTimersCheatCommand : Command
    {
        /// <summary>
        /// Any cheat arguments are accepted but ignored.
        /// </summary>
        [CheatCommandConstructor("showtimers")]
        public ShowTimersCheatCommand(IEnumerable<Tuple<CheatArgumentDefinition, string>> cheatInput)
        {
        }

        protected override IEnumerator execute()
        {
            var gameTimer = GameObject.FindObjectOfType<DebugTimer>();
            Debug.Log ("Activating gameTimer:" + gameTimer.name, gameTimer.gameObject);
            gameTimer.Activate();
            // The command finishes right after the timer is activated, without waiting a frame.
            yield break;
        }

    }
}
