/*
 * Command built from the global PlayerReconnected message through MessageCommandConstructor; the
 * constructor ignores the message and execution completes on its first step.
 */
namespace phoenix.match.messages
{
  using UnityEngine;
  using System.Collections;
  using System.Collections.Generic;
  using solnerex.core;
  using solnerex.core.commands;
  using solnerex.core.data.composition;
  using solnerex.core.match;
  using solnerex.core.match.data;
  using solnerex.core.match.commands;
  using solnerex.core.match.messages;
  using phoenix.data;
  using phoenix.enums;
  using phoenix.match;
  using phoenix.match.commands;
  using phoenix.match.data;
  using phoenix.match.messages;
  using phoenix.match.commands.sequences;
  using solnerex.core.archetypes;

  public class PlayerReconnected : Command {

    [MessageCommandConstructor]
    public PlayerReconnected(global::PlayerReconnected msg) {

    }
    protected override IEnumerator execute() {
      yield break;
    }
  }
}
