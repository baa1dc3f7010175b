using InControl;
using phoenix.preferences;
using System.Linq;
using UnityEngine;
using solnerex.core.settings.serverSettings.definitions;

namespace phoenix.util {
    /// <summary>
    /// Given a server setting (index) and a key (index), save the key in that setting.
    /// This can be used to save events triggered by Unity events.
    /// </summary>
    public class SetServerPrefForHotkey : MonoBehaviour {
        [SerializeField] 
        PhoenixServerSettingKey hotkeyServerSetting = PhoenixServerSettingKey.Hotkey_AttackWithAll;

        [SerializeField] 
        bool unlessHotkeyInUse = true;

        void Awake() {
        }

        public void Event_SetPref(Key key) {
            int keyAsInt = (int)key;
            var serverPrefs = Prefs.Instance.HotkeyPrefs;
            var server = serverPrefs[hotkeyServerSetting];

            // With unlessHotkeyInUse, the key is written only if no hotkey setting holds it, this
            // one included. Re-assigning a setting's current key therefore changes nothing.
            if(!unlessHotkeyInUse || serverPrefs.Values.All(hotkeyPref => hotkeyPref.Get().Get() != (int)key)) {
                // Writes the value without saving; persisting it happens elsewhere.
                server.SetWithoutSave(keyAsInt);
            }
        }
    }
}
