/*
 * Plain holder pairing an attacker's and a defender's damage sequences, visible only inside its
 * assembly and with no logic of its own.
 */
namespace phoenix.match.commands.sequences
{
  using UnityEngine;
  using solnerex.core;
  using solnerex.core.commands;
  using solnerex.core.archetypes;
  using solnerex.core.match;
  using solnerex.core.match.commands;
  using solnerex.core.data.composition;
  using phoenix;
  using phoenix.enums;
  using phoenix.match.commands;
  using phoenix.data.Cards;
  using phoenix.renderer;

  class AttackerPair
  {
    public DamageSequence Attacker;
    public DamageSequence Defender;
  }
}
