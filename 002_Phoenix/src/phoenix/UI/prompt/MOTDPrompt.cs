using solnerex.core.ui.prompt.prompters;
using phoenix.data.basic;
using UnityEngine;
using solnerex.core.data.composition;
using phoenix.UI.MOTD;
using solnerex.core.commands;
using solnerex.core.ui.prompt.prompts;
using phoenix.login;
using phoenix.preferences;

namespace phoenix.UI.prompt;

/// <summary>
/// A custom prompter for the message of the day.
/// </summary>
public sealed class MOTDPrompter :MonoBehaviour, IScopedModalPrompter<PhoenixModalScope, MOTDPrompt>
{
	/// <inheritdoc />
	public bool IsPrompting => CurrentPrompt != null;

	[SerializeField]
	private SubscriptionProvider motdDisplayProvider;

	/// <inheritdoc />
	public IPrompt CurrentPrompt { get; private set; }

	private void Start()
	{
	}

	/// <summary>
	/// Prompts the user about the current MOTD.
	/// </summary>
	/// <param name="prompt">The MOTD prompt UI.</param>
	/// <returns>A command that prompts the user about the current MOTD.</returns>
	System.Collections.IEnumerator IModalPrompter<MOTDPrompt>.Prompt(MOTDPrompt prompt)
	{
		// Set first, so IsPrompting is already true while the image downloads.
		CurrentPrompt = prompt;

		var basicSprite = new BasicSprite();
		var assetURL = (string)Prefs.Instance.AssetURL;
		// The image path is joined to the asset URL with a slash.
		var motdImageCommand = downloadImage($"{assetURL}/{prompt.Motd.imagePath}", basicSprite).AsCommand();
		motdImageCommand.Execute();

		// Wait for the image to load, giving up after two seconds.
		yield return new While(() => !motdImageCommand.Completed).InterruptAfter(2);

		// Shown even if the image has not arrived. The download keeps running and may set the
		// sprite afterwards.
		motdDisplayProvider.gameObject.SetActive(true);

		motdDisplayProvider.Data = new DataComposition([
			new BasicName(prompt.Motd.Title.ToString().Replace("<br>", "\n")),
			new BasicDescription((string)prompt.Motd.Msg),
			new LinkData(prompt.Motd.Link),
			basicSprite
		]);

		// Waits until the prompt is resolved, for example through Event_DismissMotd.
		yield return new While(() => !prompt.Resolved);

		motdDisplayProvider.gameObject.SetActive(false);
		CurrentPrompt = null;
	}

	/// <summary>
	/// Dismisses the MOTD
	/// </summary>
	public void Event_DismissMotd()
	{
		((MOTDPrompt)CurrentPrompt).Dismiss();
	}

	/// <inheritdoc />
	public bool HandlesScope(PhoenixModalScope scope) => scope == PhoenixModalScope.LoggedInSession;

	private System.Collections.IEnumerator downloadImage(string url, BasicSprite basicSprite)
	{
		using var www = new WWW(url);
		while (!www.isDone)
		{
			yield return null;
		}

		// On an error the sprite stays unset, and the message shows without an image.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogErrorFormat("Had a problem loading image from {0}, error: {1}", url, www.error);
			yield break;
		}

		var texture = www.texture;
		// The sprite covers the whole texture, with its pivot at the centre.
		basicSprite.SetImage(Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
	}
}

/// <summary>
/// A simple <see cref="DismissablePrompt"/> that represents a message of the day with its associated data.
/// </summary>
internal class MOTDPrompt : DismissablePrompt
{
	public readonly MessageOfTheDay Motd;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="motd">What message of the day this prompt wants to show.</param>
	public MOTDPrompt(MessageOfTheDay motd) => Motd = motd;
}
