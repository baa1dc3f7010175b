namespace solnerex.core.account
{
    /// Builds the game's data composition of the account; returns the composition's account component.
    public interface IAccountFactory
    {
        AccountComponent Create(SerializableAccount account);
    }
}
