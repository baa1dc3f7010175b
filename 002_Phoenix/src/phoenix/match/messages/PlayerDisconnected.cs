/*
 * Command built from the global PlayerDisconnected message through MessageCommandConstructor; it
 * ignores the message and completes on its first step. The global:: qualifier is needed because
 * this class shares that name.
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
  using phoenix.match.data;

  public class PlayerDisconnected : Command {

    [MessageCommandConstructor]
    public PlayerDisconnected(global::PlayerDisconnected msg) {

    }

    protected override IEnumerator execute() {
      yield break;
    }
  }
}
