/// <summary>
/// Copies the player mana model's "current/max" text into the attached text area on each dirty
/// update.
/// </summary>
public sealed class PlayerHUDManaCountLabel : VersionedSubscriber<phoenix.match.data.player.PlayerMana>
{
    private FreeTypePluginTextArea ManaCountLabel;

    public PlayerHUDManaCountLabel() {}

    private void Awake()
    {
        ManaCountLabel = GetComponent<FreeTypePluginTextArea>();
    }
    
    protected override void dirtyUpdate()
    {
        ManaCountLabel.Text = model.Text;
    }
}
