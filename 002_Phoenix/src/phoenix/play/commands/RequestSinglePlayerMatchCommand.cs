/*
 * Match request for a single-player game for a given solitaire id in a chosen mode. The mode's
 * enum name is sent as the "ClientGameMode" parameter alongside the id.
 */
using System;
using System.Collections.Generic;
using solnerex.core.match;
using phoenix.enums;
using phoenix.matchmaking;
using UnityEngine;
using core.activity.data.user;
using solnerex.core.commands;
using solnerex.core.user;
using phoenix.matchmaking.messages.outgoing;
using phoenix.preferences;
using core.activity.commands;
using core.user.commands;
using phoenix.service.analytics;

namespace phoenix.play.commands {
    internal class RequestSinglePlayerMatchCommand : MatchRequest {
        private readonly GameModes gameMode;
        private readonly SolitaireID solitaireId;

        public RequestSinglePlayerMatchCommand(SolitaireID solitaireid, GameModes gameMode) {
            this.solitaireId = solitaireid;
            this.gameMode = gameMode;
        }

        protected override solnerex.core.matchmaking.IRequest GetRequest() {
            // For example, GameModes.Draft becomes "Draft", and a value with no named member gives
            // null.
            var gameStyle = Enum.GetName(typeof (GameModes), gameMode);
            // Built fresh on each call, so every request carries its own parameter dictionary.
            var paramStrings = new Dictionary<string, string> {{"ClientGameMode", gameStyle}};
            var soloId = solitaireId;
            return new PhoenixRequestSinglePlayerMatch(null, soloId, paramStrings);
        }
    }
}
