/*
 * Abstract base for one event mode's progress. Subclasses set State and ModeInfo from the session
 * messages they subscribe to in AddListeners and unsubscribe from in RemoveListeners, so the two
 * calls should be paired on the same session.
 */
using solnerex.core.data.composition;
using solnerex.core.session;
using phoenix.data.draft.messages;

namespace phoenix.data.events
{
    /// <summary>The player's progress in an event mode (draft, forge, gauntlet, event), kept from the session's messages.</summary>
    public abstract class EventState
    {
        public enum EventStatus
        {
            Initial,
            Registering,
            Drafting,
            InProgress,
            Won,
            Lost,
            Complete,
            CompletedVictory,
            CompletedDefeat,
            Available,
            Inactive
        }

        /// <summary>
        /// Each instance starts with its own composition holding an EventAvatarData.
        /// </summary>
        public readonly DataComposition EventData = new DataComposition(new EventAvatarData());

        public EventStatus State { get; protected set; }

        public ModeInfo ModeInfo { get; protected set; }

        public abstract int TotalLives { get; }

        public abstract void AddListeners(SessionProvider session);

        public abstract void RemoveListeners(SessionProvider session);
    }
}
