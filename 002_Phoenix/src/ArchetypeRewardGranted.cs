/*
 * Base for granted rewards that carry an archetype, fixed once at construction.
 */
using solnerex.core.archetypes;

public abstract class ArchetypeRewardGranted : GrantedReward
{
  public readonly ArchetypeComponent Archetype;

  protected ArchetypeRewardGranted(ArchetypeComponent archetype) {
    Archetype = archetype;
  }
}
