/*
 * Adds a DestroyObject method, callable from override events, to the Start-time locale matching.
 */
using UnityEngine;

namespace phoenix.localization.localeOverrides {
    class LocaleOverrideDestroyObject : LocaleOverrideBasic {
        public void DestroyObject(GameObject gameObject) {
            GameObjectUtil.Destroy(gameObject);
        }
    }
}
