using System.Collections.Generic;
using solnerex.core.session;
using solnerex.core.tournament;
using UnityEngine;

namespace solnerex.core.asynctournament
{
    /// The async tournaments the server announced on the session, and the state of each by the server's clock.
    public class AsyncTournamentsProvider : MonoBehaviour
    {
        private readonly Dictionary<TournamentID, AsyncTournamentDefinition> definitions = new Dictionary<TournamentID, AsyncTournamentDefinition>();
        private readonly Dictionary<TournamentID, AsyncTournamentProgress> progress = new Dictionary<TournamentID, AsyncTournamentProgress>();
        private SessionProvider session;

        private void Start()
        {
            session = Finder.FindOrThrow<SessionProvider>();
            session.AddListener<AsyncTournaments>(received);
        }

        private void OnDestroy()
        {
            if (session != null)
            {
                session.RemoveListener<AsyncTournaments>(received);
            }
        }

        /// The tournament's state now; Hidden for one the server has not announced.
        public States GetTournamentState(TournamentID id)
        {
            AsyncTournamentDefinition definition;
            if (id == null || !definitions.TryGetValue(id, out definition))
            {
                return States.Hidden;
            }
            return definition.StateAt(session.Session.ServerTimeNow());
        }

        /// The player's progress in the tournament, or null if the server sent none.
        public AsyncTournamentProgress GetTournamentProgress(TournamentID id)
        {
            AsyncTournamentProgress found;
            return id != null && progress.TryGetValue(id, out found) ? found : null;
        }

        /// Whether the player has entered the tournament.
        public bool IsParticipating(TournamentID id)
        {
            var found = GetTournamentProgress(id);
            return found != null && found.EntryID != null;
        }

        private void received(AsyncTournaments message)
        {
            definitions.Clear();
            foreach (var definition in message.Tournaments)
            {
                definitions[definition.ID] = definition;
            }
            progress.Clear();
            foreach (var entry in message.Progress)
            {
                progress[entry.TournamentID] = entry;
            }
        }
    }
}
