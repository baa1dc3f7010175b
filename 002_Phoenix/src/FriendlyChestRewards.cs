/*
 * Defines the JSON message shapes for friend chest rewards. A FriendlyChestRewards network event
 * carries an array of FriendChest entries, and each entry pairs a friend's name with the
 * ChestOffer array from that friend.
 */
using solnerex.core.archetypes;
using solnerex.core.data.JSON;
using phoenix.enums;
using System.Collections.Generic;
using JsonFx.Json;

[SolnerexJsonMessage(false)]
public class ChestOffer {
	[JsonName("phoenixBuxAmount")]
	public int phoenixBuxAmount;
	[JsonName("arches")]
	public List<ArchetypeID> arches;
	[JsonName("originalChest")]
	public ChestRewardStates originalChest;
	[JsonName("finalChest")]
	public ChestRewardStates finalChest;
    [JsonName("source")]
    public string ChestSource;

}

[SolnerexJsonMessage(false)]
public class FriendChest {
	[JsonName("name")]
	public string FriendName;
	[JsonName("chestOffer")]
	public ChestOffer [] FriendChestOffers;

	/// <summary>
	/// Stores both references as given; the array is not copied and neither argument is checked for
	/// null.
	/// </summary>
	public FriendChest(string friendName, ChestOffer[] friendChestOffers) {
		FriendName = friendName;
		FriendChestOffers = friendChestOffers;
	}
}

[SolnerexJsonMessage(false)]
public class FriendlyChestRewards : NetworkMessageEvent
{

	[JsonName("chestRewards")]
	public FriendChest [] chestRewards;

}
