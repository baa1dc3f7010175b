/*
 * Reports the event as Available when at least one active async tournament has progress for the
 * player, and Inactive otherwise. The value is recomputed on every read, and the setter discards
 * anything assigned. No session listeners are registered, and TotalLives is always zero.
 */
namespace phoenix.tournament
{
    using JsonFx.Linq;
    using phoenix.data.events;
    using solnerex.core.asynctournament;
    using solnerex.core.session;


    /// <summary>
    /// Responsible for maintaining the event state.
    /// </summary>
    public class EventEventState : EventState
    {
        public EventEventState() { }

        /// <summary>
        /// Gets the state of the event.
        /// </summary>
        public new EventStatus State
        {
            get
            {
                AsyncTournamentsProvider provider = AsyncTournamentsProvider.Find();

                return provider.ActiveTournaments.Any(a => provider.GetTournamentProgress(a.ID) != null)
                    ? EventStatus.Available
                    : EventStatus.Inactive;
            }

            protected set { }
        }

        public override void AddListeners(SessionProvider session)
        {
        }

        public override void RemoveListeners(SessionProvider session)
        {
        }

        public override int TotalLives
        {
            get { return 0; }
        }
    }
}
