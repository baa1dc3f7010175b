/*
 * Abstract versioned model that gold and archetype rewards derive from.
 */
using solnerex.core.data;

public abstract class GrantedReward : VersionedModel
{
  protected GrantedReward () {}
}
