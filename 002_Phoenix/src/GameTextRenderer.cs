/*
 * Shows a card's display text in the attached FreeType text area, which is cleared on Awake. When
 * the lookup's text is null or empty and the model holds avatar data, the avatar's game text is
 * shown instead.
 */
using UnityEngine;
using phoenix;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.match.data.player;

[RequireComponent(typeof(FreeTypePluginTextArea))]
internal sealed class GameTextRenderer : VersionedSubscriber<CardTextLookup>
{
    private FreeTypePluginTextArea GameText;

  public GameTextRenderer() { }

    private void Awake()
    {
        GameText = GetComponent<FreeTypePluginTextArea>();
        GameText.Text = string.Empty;
    }

    protected override void dirtyUpdate()
    {
        string text = model.DisplayText;
        if (string.IsNullOrEmpty(text) && model.TryGetOne<AvatarData>(out var avatarData))
        {
            text = avatarData.AvatarGameText;
        }

        GameText.Text = text;
    }
}
