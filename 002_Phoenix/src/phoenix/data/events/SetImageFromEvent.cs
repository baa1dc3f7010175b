/*
 * Sets the image's sprite from the game mode on each dirty update: Draft and Forge have their own
 * sprites, and every other mode falls back to the gauntlet sprite.
 */
namespace phoenix.data.events
{
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public sealed class SetImageFromEvent : VersionedSubscriber<GameModeData>
{
	[SerializeField] private Sprite draftSprite = null;
	[SerializeField] private Sprite forgeSprite = null;
	[SerializeField] private Sprite gauntletSprite = null;

	protected override void dirtyUpdate()
	{
		Image image = GetComponent<Image>();
		switch (Model.Mode)
		{
		case GameModes.Draft:
			image.sprite = draftSprite;
			break;
		case GameModes.Forge:
			image.sprite = forgeSprite;
			break;
		default:
			image.sprite = gauntletSprite;
			break;
		}
	}
}
}
