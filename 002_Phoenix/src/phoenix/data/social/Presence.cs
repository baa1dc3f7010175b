namespace phoenix.data.social
{
	/// Where a player is, as friends see it; a friend list sorts the higher values first.
	public enum Presence
	{
		Offline,
		InGame,
		Observing,
		Away,
		/// <summary>
		/// Members are compared by their place in this list, so reordering changes how friends
		/// sort.
		/// </summary>
		Online
	}
}
