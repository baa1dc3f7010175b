/// <summary>
/// Shows the player's name in the attached text area, passed through L.LocalizeIfNeeded on each
/// dirty update.
/// </summary>
public sealed class PlayerHUDPlayerNameLabel : VersionedSubscriber<solnerex.core.data.NameData>
{
    private FreeTypePluginTextArea NameLabel;

    public PlayerHUDPlayerNameLabel() {}

    private void Awake() { NameLabel = GetComponent<FreeTypePluginTextArea>(); }

    protected override void dirtyUpdate()
    {
        NameLabel.Text = L.LocalizeIfNeeded(model.Name);
    }
}
