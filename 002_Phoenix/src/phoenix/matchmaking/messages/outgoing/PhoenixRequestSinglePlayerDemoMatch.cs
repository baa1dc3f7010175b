/*
 * Empty outgoing network message whose type alone asks for a single-player demo match.
 */
using solnerex.core.data.JSON;
using solnerex.core.matchmaking;
using phoenix.enums;
using UnityEngine;

namespace phoenix.matchmaking.messages.outgoing {
    [SolnerexJsonMessage(false)]
    public class PhoenixRequestSinglePlayerDemoMatch : NetworkMessageEvent, IWargRequest {
    }
}
