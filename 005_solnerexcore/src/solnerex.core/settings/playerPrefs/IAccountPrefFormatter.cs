namespace solnerex.core.settings.playerPrefs
{
    /// Turns the key of a player's own pref into the key it is kept under for the signed-in account.
    public interface IAccountPrefFormatter
    {
        string Format(string key);
    }
}
