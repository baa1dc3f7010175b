/*
 * Abstract scene component that supplies the scoreboard service address, client name, current
 * account and PlayerPrefs key prefix to the scoreboard commands.
 */
using solnerex.core.commands;
using solnerex.core.platform.providers;
using UnityEngine;

namespace platformCore.scoreboard{
    public abstract class ScoreboardProvider : MonoBehaviour {
        public abstract string PrefName { get; }
        public abstract string URI { get; }
        public abstract string Client { get; }
        public abstract string CurrentAccount { get; }
    }
}
