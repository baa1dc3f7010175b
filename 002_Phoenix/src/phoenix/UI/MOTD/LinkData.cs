namespace phoenix.UI.MOTD;

/// <summary>
/// Data to send the link the player can click on for a motd.
/// </summary>
class LinkData : solnerex.core.data.composition.DataComponent
{
	/// <summary>
	/// The url for the link.
	/// </summary>
	public readonly string Link;
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="link">The url for the MOTD.</param>
	public LinkData(string link)
	{
		// Stored exactly as given; nothing here checks that it is a valid URL.
		this.Link = link;
	}
}
