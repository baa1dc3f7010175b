using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.messages;
using solnerex.core.timers;
using phoenix.data;
using UnityEngine;

namespace phoenix.match.timer
{
    /// The match's timers, as the server keeps them in the playmat's Timers attribute, looked up by name.
    public class GameTimersProvider : MonoBehaviour
    {
        /// <summary>
        /// Null until GameInitialized has run; until then every lookup sees no timers.
        /// </summary>
        private PhoenixEntities entities;

        public static GameTimersProvider Find()
        {
            return Finder.FindOrThrow<GameTimersProvider>();
        }

        /// The game's entities are the match's, once it has them.
        public void GameInitialized(SerializedGameState gameState)
        {
            entities = CurrentMatch.Find().AnimationEntities;
        }

        public Timer GetTimerByName(string name, TimerType type)
        {
            // Returns the first timer with a matching name, or null when none matches.
            foreach (var named in timers(type))
            {
                if (named.Name == name)
                {
                    return named.Timer;
                }
            }
            return null;
        }

        /// Stops every timer of the game.
        public void Clear()
        {
            foreach (var named in timers(TimerType.Playmat))
            {
                named.Timer.Stop();
            }
        }

        /// <summary>
        /// Gives an empty array, never null, when there is no playmat yet or it carries no Timers
        /// attribute.
        /// </summary>
        private NamedTimer[] timers(TimerType type)
        {
            if (entities == null || entities.Playmat == null)
            {
                return new NamedTimer[0];
            }
            return new TimersData(entities.Playmat.Attributes).Timers ?? new NamedTimer[0];
        }
    }
}
