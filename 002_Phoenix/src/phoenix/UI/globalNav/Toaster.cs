/*
 * Holds the toast prefabs, keeping values saved under the old ToastQuestPrefab field name.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace phoenix.UI.globalNav {
  public class Toaster : MonoBehaviour {
    [FormerlySerializedAs("ToastQuestPrefab")]
    public SubscriptionProvider ToastPrefab;
    public SubscriptionProvider ToastMessagePrefab;
  }
}
