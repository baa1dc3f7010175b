/*
 * Network message read from JSON, holding a title, a description and chest rewards. The Rewards
 * property casts each chest reward to RewardDefinition.
 */
using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.products;
using phoenix.data.rewards;
using solnerex.core.data.JSON;

namespace phoenix.rewards
{
	[SolnerexJsonMessage( false )]
	public class PhoenixEntitlementReward : NetworkMessageEvent, IHasRewards
	{
		[JsonName( "title" )]
		public string name;

		[JsonName( "description" )]
		public string description;

		[JsonName( "rewards" )]
		public List<PhoenixFakeChestReward> rewards;

		public IList<RewardDefinition> Rewards
		{
			get {
				// Builds a new list on every read, so changing the result does not alter the
				// message. The loop needs rewards to be non-null.
				var result = new List<RewardDefinition>();
				foreach( var reward in this.rewards )
				{
					result.Add( (RewardDefinition)reward );
				}
				return result;
			}
		}
	}
}
