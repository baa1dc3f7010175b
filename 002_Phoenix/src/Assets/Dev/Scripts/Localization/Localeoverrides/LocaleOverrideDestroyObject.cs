using UnityEngine;
using solnerex.core.game.util;

namespace phoenix.localization.localeOverrides {
    class LocaleOverrideDestroyObject : LocaleOverrideBasic {
        public void DestroyObject(GameObject gameObject) {
            GameObjectUtil.Destroy(gameObject);
        }
    }
}
