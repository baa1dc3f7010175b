/*
 * Forces the tooltip shown when MatchMOZ's current target is an introduced entity whose parent is
 * the entity from entityParentProvider; the check reruns only when that target changes.
 */
using phoenix.cards.hangers;
using solnerex.core.data.composition;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.ui
{
	public class EnableTooltipOnMozIntroducedChildEntity : MonoBehaviour
	{
		[SerializeField] 
		private SubscriptionProvider entityParentProvider;
		[SerializeField]
		private HackyTooltipSource tooltipSource;

		private DataComposition cachedMozTarget;

		private MatchMOZ moz;

		private void Start()
		{
			moz = solnerex.core.Finder.FindOrThrow<MatchMOZ>();
		}

		private void Update()
		{
			if(moz!=null && cachedMozTarget != moz.CurrentMOZTarget)
			{
				// The flag is reset on every target change, so a target that fails any check
				// leaves the tooltip unforced.
				tooltipSource.ForceShow = false;
				cachedMozTarget = moz.CurrentMOZTarget;
				EntityComponent entity;
				if(cachedMozTarget!=null && cachedMozTarget.TryGetOne(out entity) && entity.Introduced)
				{
					EntityComponent parent = null;				
					if(entityParentProvider.Data.TryGetOne(out parent))
					{
						if(entity.Parent == parent)
						{
							tooltipSource.ForceShow = true;
						}
					}
				}
			}
		}
	}
}
