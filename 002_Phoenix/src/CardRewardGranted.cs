/*
 * Granted reward holding a card archetype; it adds nothing to its base.
 */
using solnerex.core.archetypes;

public class CardRewardGranted : ArchetypeRewardGranted
{
  public CardRewardGranted(ArchetypeComponent archetype)
    : base(archetype)
  {}
}
