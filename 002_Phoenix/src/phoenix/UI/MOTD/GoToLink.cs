using UnityEngine;

namespace phoenix.UI.MOTD;

/// <summary>
/// Navigate to the link in the motd
/// </summary>
class GoToLink : Subscriber<LinkData>
{
	/// <summary>
	/// Navigate to the link.
	/// </summary>
	public void Go()
	{
		// Opens the link with the platform's default handler, outside the game.
		Application.OpenURL(model.Link);
	}
}
