using solnerex.core.settings.serverSettings;
using UnityEngine.Events;
using UnityEngine;
using System;


namespace phoenix.preferences.subscribers {

    /// <summary>
    /// Used for tying an arbitrary UI component (like a picker or slider) to a ServerSetting value.
    /// </summary>
    public abstract class ServerPrefSubscriber<T>
        : VersionedView<ServerSetting<T>> {
        [SerializeField]
        PhoenixServerSettingKey serverPrefKey;

        // Must be overridden in derived classes
        public abstract UnityEvent<T> OnValueChanged { get; }

        protected override void Start() {
            // Resolved per T, so each concrete subclass needs a matching IServerSettingQuerySource
            // registered; FindOrThrow throws otherwise.
            var querySource = solnerex.core.Finder.FindOrThrow<IServerSettingQuerySource<T>>();
            // Model is assigned before base.Start runs.
            Model = querySource.GetServerSettingByKey((int)serverPrefKey);
            base.Start();
        }

        /// <summary>
        /// Notify anyone who's listening for a change in the value of this setting.
        /// </summary>
        override protected void dirtyUpdate() {
            // Pushes the setting's current value to listeners each time the view refreshes, not
            // only when a user changes it.
            OnValueChanged.Invoke(Model.Get());
        }
    }

    /// <summary>
    /// Unity's inspector serializes non-generic UnityEvent subclasses, so each value type gets its
    /// own concrete subscriber and event class.
    /// </summary>
    [Serializable]
    public class IntServerPrefSubscriber : ServerPrefSubscriber<int> {
        [Serializable]
        public class ServerPrefIntValChanged : UnityEvent<int> { }

        [SerializeField]
        ServerPrefIntValChanged onValueChanged;
        public override UnityEvent<int> OnValueChanged { get { return onValueChanged; } }
    }

    [Serializable]
    public class BoolServerPrefSubscriber : ServerPrefSubscriber<bool> {
        [Serializable]
        public class ServerPrefBoolValChanged : UnityEvent<bool> { }

        [SerializeField]
        ServerPrefBoolValChanged onValueChanged;
        public override UnityEvent<bool> OnValueChanged { get { return onValueChanged; } }
    }

    [Serializable]
    public class FloatServerPrefSubscriber : ServerPrefSubscriber<float> {
        [Serializable]
        public class ServerPrefFloatValChanged : UnityEvent<float> { }

        [SerializeField]
        ServerPrefFloatValChanged onValueChanged;
        public override UnityEvent<float> OnValueChanged { get { return onValueChanged; } }
    }
}
