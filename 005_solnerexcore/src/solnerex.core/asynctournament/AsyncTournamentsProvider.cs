using System.Collections.Generic;
using System.Linq;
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

        public static AsyncTournamentsProvider Find()
        {
            return Finder.FindOrThrow<AsyncTournamentsProvider>();
        }

        /// Whether the server has sent its tournaments yet.
        public bool Initialized { get; private set; }

        /// The tournaments announced and not gone, as the server listed them.
        public List<AsyncTournamentDefinition> ActiveTournaments
        {
            get { return definitions.Values.Where(d => GetTournamentState(d.ID) != States.Hidden).ToList(); }
        }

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

        /// The tournament's definition, or null for one the server has not announced.
        public AsyncTournamentDefinition GetTournamentDefinition(TournamentID id)
        {
            AsyncTournamentDefinition found;
            return id != null && definitions.TryGetValue(id, out found) ? found : null;
        }

        /// Whether the player's current run has reached its most wins, losses or games (-1: no limit).
        public bool TournamentRunIsComplete(TournamentID id)
        {
            var definition = GetTournamentDefinition(id);
            var run = GetTournamentProgress(id);
            if (definition == null || run == null || run.EntryID == null) return false;
            var rules = definition.Run;
            return (rules.MaxWins > 0 && run.Wins >= rules.MaxWins) || (rules.MaxLosses > 0 && run.Losses >= rules.MaxLosses)
                || (rules.MaxGames > 0 && run.Wins + run.Losses >= rules.MaxGames);
        }

        /// Whether the player has claimed the prizes of its leaderboard rank.
        public bool HasClaimedLeaderboardRewards(TournamentID id)
        {
            var found = GetTournamentProgress(id);
            return found != null && found.LeaderboardRewardsClaimed;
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
            Initialized = true;
        }
    }
}
