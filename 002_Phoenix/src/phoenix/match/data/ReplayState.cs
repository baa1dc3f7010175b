/*
 * Shared replay flags: whether a replay is running, the selection offer stored during it, and a
 * cancel request.
 */
using solnerex.core.match;
using solnerex.core.match.selection.messages;
using UnityEngine;

namespace phoenix.match.data {
  class ReplayState : MonoBehaviour {
    public bool Replaying;
    public SelectionMessage SelectionMessage;
    public bool Canceled;
  }
}
