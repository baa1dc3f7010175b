namespace solnerex.core.settings
{
    /// A named setting of the game: hands out its current value.
    public interface ISettingDefinition<T>
    {
        Setting<T> Get();
    }
}
