/*
 * Archetype reward for a pack plus a multiple-packs flag, false by default.
 */
using solnerex.core.archetypes;

public class PackRewardGranted : ArchetypeRewardGranted
{
	public bool MultiplePacksRewarded = false;

	public PackRewardGranted(ArchetypeComponent archetype) : base(archetype) {}
}
