/*
 * Context component holding a game mode, printed by ToString as "[GameMode: Mode]".
 */
using solnerex.core.data.composition;
using phoenix.context;
using phoenix.enums;

namespace phoenix.data.context {
    class GameMode : DataComponent {
        public GameModes Mode;

        public override string ToString() {
            return string.Format("[GameMode: {0}]", Mode);
        }
    }
}
