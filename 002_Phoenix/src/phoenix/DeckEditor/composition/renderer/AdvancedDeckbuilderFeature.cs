/*
 * Shows or hides one object according to the preference that disables advanced deck building.
 * Start reads the setting and applies it once. Update then compares the setting's version each
 * frame and reapplies only when the version has changed.
 */
using solnerex.core.settings;
using solnerex.core.settings.serverSettings.definitions;
using phoenix.preferences;
using UnityEngine;

namespace phoenix.DeckEditor.composition.renderer {
    internal class AdvancedDeckbuilderFeature : MonoBehaviour {
        private BoolServerSettingDefinition advancedDeckbuildingDisabled;

        /// <summary>
        /// Starts at zero, so if the setting's version is already nonzero, the first Update applies
        /// it a second time after Start.
        /// </summary>
        private ulong prefVersion = 0;

        [SerializeField]
        private GameObject advancedFeatureObject;

        private void Start() {
            this.advancedDeckbuildingDisabled = Prefs.Instance.DisableAdvancedDeckBuilder;
            this.dirtyUpdate();
        }

        private void Update() {
            if(this.prefVersion != this.advancedDeckbuildingDisabled.Version) {
                this.prefVersion = this.advancedDeckbuildingDisabled.Version;
                this.dirtyUpdate();
            }
        }

        private void dirtyUpdate() {
            // The object is active exactly when the disabling setting is false; a missing object
            // is ignored.
            bool show = !this.advancedDeckbuildingDisabled.Get();

            if(this.advancedFeatureObject != null) {
                this.advancedFeatureObject.SetActive(show);
            }

        }
    }
}
