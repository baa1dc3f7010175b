using System.Collections.Generic;

namespace phoenix.rewards
{
	/// The rewards scene's chests (the cubes): each chest below it stands for one reward of the presented offer.
	public class RewardItem : Subscriber<RewardData>
	{
		public List<ArchetypeObject> GetArchetypeObjects()
		{
			// Passing true includes inactive chests as well.
			return new List<ArchetypeObject>(GetComponentsInChildren<ArchetypeObject>(true));
		}
	}
}
