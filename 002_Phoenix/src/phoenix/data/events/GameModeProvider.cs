using System.Collections;
using System.Collections.Generic;
using phoenix.data.draft.forge;
using phoenix.data.draft.messages;
using phoenix.data.survival;
using phoenix.Draft.traditional;
using phoenix.enums;
using phoenix.tournament;
using solnerex.core;
using solnerex.core.session;
using UnityEngine;

namespace phoenix.data.events
{
    /// Keeps the player's state in each event mode (draft, forge, gauntlet, event) from the session's messages, and asks for the drafts in progress once the session is up.
    public class GameModeProvider : MonoBehaviour
    {
        /// <summary>
        /// Every mode listed here gets its listeners in Awake. GetStateForMode returns null for any
        /// mode not in this table.
        /// </summary>
        private readonly Dictionary<GameModes, EventState> states = new Dictionary<GameModes, EventState>
        {
            { GameModes.Draft, new DraftEventState() },
            { GameModes.Forge, new ForgeEventState() },
            { GameModes.Gauntlet, new GauntletEventState() },
            { GameModes.Event, new EventEventState() }
        };

        private SessionProvider session;

        private void Awake()
        {
            // Listeners go on in Awake, before Start sends the active-drafts request, so they are
            // already registered when the reply arrives.
            session = Finder.FindOrThrow<SessionProvider>();
            foreach (var state in states.Values)
            {
                state.AddListeners(session);
            }
        }

        private IEnumerator Start()
        {
            while (!session.Initialized) yield return null;
            session.Write(Outgoing.GetActiveDrafts());
        }

        /// The player's state in that mode, or null for a mode that keeps none.
        public EventState GetStateForMode(GameModes mode)
        {
            EventState state;
            return states.TryGetValue(mode, out state) ? state : null;
        }

        private void OnDestroy()
        {
            // session stays null if FindOrThrow threw in Awake, and then no listeners were added.
            if (session == null) return;
            foreach (var state in states.Values)
            {
                state.RemoveListeners(session);
            }
        }
    }
}
