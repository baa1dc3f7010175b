namespace phoenix.match.messages
{
  using UnityEngine;
  using System.Collections;
  using System.Collections.Generic;
  using solnerex.core;
  using solnerex.core.commands;
  using solnerex.core.data.composition;
  using solnerex.core.data.motion;
  using solnerex.core.data.queue;
  using solnerex.core.board;
  using solnerex.core.board.data;
  using solnerex.core.match;
  using solnerex.core.match.data;
  using solnerex.core.match.commands;
  using solnerex.core.match.commands.sequences;
  using solnerex.core.match.messages;
  using phoenix.data;
  using phoenix.enums;
  using phoenix.match;
  using phoenix.match.commands;
  using phoenix.match.data;
  using phoenix.match.sequences;
  using phoenix.match.commands.sequences.messages;
  using phoenix.renderer.match;
  using phoenix.match.board;
  using phoenix.match.board.renderer;
  using phoenix.match.messages;
  using phoenix.cards.commands;
  using phoenix.match.commands.sequences;
  using solnerex.core.archetypes;
  using Socket;

  public class PlayerReconnected : Command {

    [MessageCommandConstructor]
    public PlayerReconnected(global::PlayerReconnected msg) {

    }
    protected override IEnumerator execute() {
      yield break;
    }
  }
}
