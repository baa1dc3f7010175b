using solnerex.core.data.JSON;
using solnerex.core.matchmaking;
using phoenix.ai;
using phoenix.enums;
using phoenix.matchmaking.messages.business.data;
using UnityEngine;

namespace phoenix.matchmaking.messages.outgoing {
    [SolnerexJsonMessage(false)]
    public class PhoenixRequestSinglePlayerDemoMatch : NetworkMessageEvent, IWargRequest {
    }
}
