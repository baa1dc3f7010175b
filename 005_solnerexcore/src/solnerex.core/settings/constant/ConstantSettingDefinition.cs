/*
 * Hands out one Setting built from the constructor's value, returning that same instance on every
 * Get call.
 */
namespace solnerex.core.settings.constant
{
    /// A setting fixed in the build.
    public class ConstantSettingDefinition<T> : ISettingDefinition<T>
    {
        readonly Setting<T> setting;

        public ConstantSettingDefinition(T value)
        {
            setting = new Setting<T>(value);
        }

        public Setting<T> Get()
        {
            return setting;
        }
    }
}
