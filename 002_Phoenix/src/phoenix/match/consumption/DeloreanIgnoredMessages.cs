/*
 * Decides which incoming messages to ignore. SelectionMessage, SelectionFinished and
 * InitialCombatant are always ignored. A RunClientAction is ignored unless its client action is
 * one of the listed types.
 */
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.eventTriggers.messages.incoming;
using solnerex.core.match.selection.messages;
using phoenix.eventTriggers.clientActions;
using phoenix.match.emotes.messages;
using phoenix.match.messages.effects;

namespace phoenix.match.consumption {
  static class DeloreanIgnoredMessages {

    internal static bool IsIgnored( object msg ) {

      var frameworkIgnores = msg is SelectionMessage ||
             msg is SelectionFinished ||
             msg is InitialCombatant;

      var phoenixIgnores = false;

      var clientActionMsg = msg as RunClientAction;

      if( clientActionMsg != null ) {
        // peek at ClientAction type when replaying
        phoenixIgnores = !(clientActionMsg.ClientAction is Voiceover
                        || clientActionMsg.ClientAction is ShowArrow
                        || clientActionMsg.ClientAction is HideArrow
                        || clientActionMsg.ClientAction is PhoenixSpecialEmote
                        || clientActionMsg.ClientAction is ZoomAndRegenerate
                        || clientActionMsg.ClientAction is ShowArrowUntilInput
                        || clientActionMsg.ClientAction is ShowPhoenixPopup
      );
      }

      return frameworkIgnores || phoenixIgnores;
    }


  }
}
