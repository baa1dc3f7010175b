using phoenix.data.events.renderer;
using phoenix.enums;
using UnityEngine;

namespace phoenix.data.events
{
	[RequireComponent(typeof(EventData))]
	public sealed class EnterEventsRootRenderer : VersionedSubscriber<GameModeData>
	{
		protected override void dirtyUpdate()
		{
			EventData event_data = GetComponent<EventData>();
			if (event_data.Model != null)
			{
				//Try pulling the reward data from the event_data
				//due to a locking issue this might not be avaliable yet.
				var chestRewardDictionary = event_data.GetRewardData();
				//These will be reassigned as needed 
				QueueName currentQueue = QueueName.PhoenixSinglePlayer;

				// Draft uses the last reward entry. Gauntlet and Forge use the first.
				if (Model.Mode == GameModes.Draft)
				{
					currentQueue = QueueName.PhoenixOneVsOne;

					//Look at the rewards and populate the Enter Events Data
					if (chestRewardDictionary != null )
					{
						model.GetOne<renderer.EnterEventsData>().ChestRewards.Set(
							chestRewardDictionary[chestRewardDictionary.Count - 1]);
					}
					
				}
				else if (model.Mode == GameModes.Gauntlet || model.Mode == GameModes.Forge)
				{
					currentQueue = QueueName.PhoenixSinglePlayer;

					//Look at the rewards and populate the Enter Events Data
					if (chestRewardDictionary != null)
					{
						model.GetOne<EnterEventsData>().ChestRewards.Set(chestRewardDictionary[0]);
					}
				}
				
				// The queue type is written even when reward data is not yet available.
				model.GetOne<EnterEventsData>().QueueType = currentQueue;
			}
		}
	}
}
