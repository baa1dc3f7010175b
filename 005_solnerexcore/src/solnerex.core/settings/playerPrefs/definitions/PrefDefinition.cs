using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.settings.playerPrefs.definitions
{
    /// A setting kept in the PlayerPrefs, for the device (system pref) or for the signed-in account (user pref).
    public abstract class PrefDefinition<T> : ISettingDefinition<T>, IVersionedModel
    {
        readonly string key;
        readonly bool isUserPref;
        readonly string settingNamespace;
        readonly Setting<T> setting;

        protected PrefDefinition(string key, bool isUserPref, T defaultValue, string settingNamespace = null)
        {
            this.key = key;
            this.isUserPref = isUserPref;
            this.settingNamespace = settingNamespace;
            Default = defaultValue;
            setting = new Setting<T>(defaultValue);
        }

        public T Default { get; private set; }

        public ulong Version { get { return setting.Version; } }

        protected string storageKey { get { return SimpleSettings.StorageKey(key, isUserPref, settingNamespace); } }

        /// The value kept, else the default.
        public Setting<T> Get()
        {
            setting.Refresh(read(storageKey));
            return setting;
        }

        public bool HasValue()
        {
            return PlayerPrefs.HasKey(storageKey);
        }

        public void Set(T value)
        {
            SetWithoutSave(value);
            PlayerPrefs.Save();
        }

        /// Changes the value in the PlayerPrefs without writing them to disk yet.
        public void SetWithoutSave(T value)
        {
            write(storageKey, value);
            setting.Change(value);
        }

        /// Writes the current value (the default when none is kept yet) to disk.
        public void Save()
        {
            Set(Get().Get());
        }

        public void Delete()
        {
            PlayerPrefs.DeleteKey(storageKey);
            setting.Change(Default);
        }

        /// The value kept under the key, else the default.
        protected abstract T read(string storageKey);

        protected abstract void write(string storageKey, T value);

        public static implicit operator T(PrefDefinition<T> definition)
        {
            return definition.Get().Get();
        }
    }
}
