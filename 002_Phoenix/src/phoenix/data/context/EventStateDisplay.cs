/*
 * Flags requesting event and win celebrations; the round-node renderer clears the win flag.
 */
using solnerex.core.data.composition;
using phoenix.enums;

namespace phoenix.data.context {
    public class EventStateDisplay : DataComponent {

        public bool PerformEventCelebration;
        public bool PerformWinCelebration;
    }
}
