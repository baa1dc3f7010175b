using System.Collections.Generic;

namespace solnerex.core.localization
{
    /// What the game asks of the loaded string table besides its texts: its version and its keys.
    public interface ILocalizer
    {
        ulong Version { get; }

        void GetKeysWithPrefix(string prefix, ICollection<string> keys);
    }
}
