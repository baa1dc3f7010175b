using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.products;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.notifications;
using UnityEngine;
using solnerex.core.notifications.messages.incoming;
using phoenix.data.rewards;

namespace phoenix.rewards
{
	/// <summary>
	/// Picks the pending reward notifications that can be presented by checking their chests
	/// against the chests the player owns.
	/// </summary>
	public static class AvailableRewards
	{
		/// <summary>
		/// Returns all rewards available in the supplied queue, given player's current card count.
		/// Rewards are processed FIFO.
		/// Removes any that might have imported that duplicate rewards given the current card counts.
		/// This function will automatically remove them.
		/// </summary>
		/// <returns></returns>
		public static List<IHasRewards> Get(bool checkForOrphans)
		{
			var collection = Finder.FindOrThrow<Collection>();
			var archetypes = Finder.FindOrThrow<Archetypes>();
			var notifications = Finder.FindOrThrow<Notifications>();
			var availableRewards = new List<IHasRewards>();
			// The chests that offers already accepted in this pass account for, per archetype.
			var chestOpeningsByArchetype = new Dictionary<ArchetypeID, int>();
			// Counts for a single chest definition. It is cleared after each one so that only
			// accepted definitions add to the totals.
			var archsOfPackInCurrentReward = new Dictionary<ArchetypeID, int>();
			// Only supports rewards for opening packs.
			List<IHasRewards> offers = notifications.All
				.Select(x => x.Payload)
				.OfType<IHasRewards>()
				.ToList();
			// Owned chests not yet matched to an accepted offer. Whatever is left at the end
			// becomes orphans.
			var chestsToCounts = collection.CardCounts
				.Where(x => x.Key.IsChest(archetypes))
				.ToDictionary(x => x.Key, x => x.Value.Total);
			// Enumerate rewards and adds only those that don't result in duplicates
			foreach (var rewardSource in offers)
			{
				// Skip the ones that contain unexpected rewards.
				if (rewardSource.Rewards != null && rewardSource.Rewards.Any())
				{
					bool isNotDupe = true;
					foreach (RewardDefinition definition in rewardSource.Rewards)
					{
						PhoenixChestReward reward = definition as PhoenixChestReward;
						// Real chests, or fake chests containing chests, are checked for duplicates.
						if (reward != null && (!isFakeChest(reward) || containsChests(reward)))
						{
							foreach (var arch in reward.ArchIDs)
							{
								// Initalize and increment local count
								chestOpeningsByArchetype.TryGetValue(arch, out int curOpeningCount);
								archsOfPackInCurrentReward.TryGetValue(arch, out int counter);
								archsOfPackInCurrentReward[arch] = ++counter;
								collection.CardCounts.TryGetValue(arch, out CardCount collectionCount);
								// track archs across the current loop, so we see if this set of archs have the same "ArchID" (pack) in them
								// if it does, we will just increment the counter for it instead of creating a new collection for it.
								if (counter + curOpeningCount > collectionCount.Total)
								{
									Debug.LogWarningFormat("Invalidating because user does not have {0} of {1}", counter + curOpeningCount, arch);
									// isNotDupe stays false for the offer's later definitions, so
									// none of them adds the offer.
									isNotDupe = false;
									break;
								}
							}
							// Assume to add the reward to outgoing collection of archIds to open
							if (isNotDupe)
							{
								// An offer with several definitions can reach this point more than
								// once; tryAdd's Contains check keeps it listed only once.
								tryAdd(rewardSource, availableRewards);
								// Incrementally update our accumulated counts.
								foreach (var it in archsOfPackInCurrentReward)
								{
									int x;
									if (chestOpeningsByArchetype.TryGetValue(it.Key, out x))
									{
										chestOpeningsByArchetype[it.Key] = x + it.Value;
									}
									else
									{
										chestOpeningsByArchetype[it.Key] = it.Value;
									}

									int openCount;
									if (chestsToCounts.TryGetValue(it.Key, out openCount))
									{
										// Reduce the count so that we can "undo" chests we rollback due to duplicates.
										int updatedOpenCount = openCount - it.Value;
										// An entry that reaches zero is dropped. Negative counts
										// stay in the map, and collectOrphans skips them.
										if (updatedOpenCount == 0)
										{
											chestsToCounts.Remove(it.Key);
										}
										else
										{
											chestsToCounts[it.Key] = updatedOpenCount;
										}
									}
								}
							}
							// This is cleared whether the definition was accepted or rejected.
							archsOfPackInCurrentReward.Clear();
						}
						else if (isNotDupe)
						{
							tryAdd(rewardSource, availableRewards);
						}
					}
				}
				else
				{
					// Letting these through for now ... not sure if need to check for dupes
					tryAdd(rewardSource, availableRewards);
				}
			}

			if (checkForOrphans)
			{
				// After rolling back dupes, chestsToCounts contains chests that have no owners.
				// So create a fake reward for those.
				var orphans = collectOrphans(chestsToCounts, archetypes);
				if (orphans.Count > 0)
				{
					Debug.LogWarningFormat("Found {0} orphan rewards.", orphans.Count());
					foreach (var fakeReward in orphans)
					{
						tryAdd(fakeReward, availableRewards);
					}
				}
			}
			return availableRewards;
		}

		private static bool isFakeChest(PhoenixChestReward reward)
		{
			return reward is PhoenixFakeChestReward;
		}

		private static bool containsChests(PhoenixChestReward reward)
		{
			Archetypes allArchetypes = Finder.FindOrThrow<Archetypes>();
			return reward.ArchIDs != null && reward.ArchIDs.Any(archId => archId.IsChest(allArchetypes));
		}

		private static void tryAdd(IHasRewards reward, List<IHasRewards> list)
		{
			// can get an orphan chest but it's already in the list from regular chest processing
			if (list.Contains(reward))
			{
				Debug.LogWarningFormat("Rewards already contains {0}.", reward);
				return;
			}

			// I've seen offers with no rewards.
			if (reward == null)
			{
				Debug.LogError("tryAdd with null reward");
				return;
			}

			// An offer holding a chest with null ArchIDs is never listed.
			if (reward.Rewards != null && reward.Rewards.OfType<PhoenixChestReward>().Any(r => r.ArchIDs == null))
			{
				Debug.LogError("trying to add a reward with an invalid (empty) chest");
				return;
			}

			list.Add(reward);
		}

		// needed when you reject an offer that was the only way you actually got that entitlement you rejected. 
		// They did actually earn the chest, you just don't get a notification for their earning the chest.
		private static List<IHasRewards> collectOrphans(Dictionary<ArchetypeID, int> chestsToCounts, Archetypes archetypes)
		{
			var fakes = new List<IHasRewards>();
			var orphans = chestsToCounts
				.Where(pair => pair.Value > 0 && archetypes.All.ContainsKey(pair.Key));
			foreach (var orphan in orphans)
			{
				for (int i = 0; i < orphan.Value; i++)
				{
					var fake = new FakeOrphanRewardOffer(orphan.Key);
					fakes.Add(fake);
				}
			}
			return fakes;
		}
	}
}
