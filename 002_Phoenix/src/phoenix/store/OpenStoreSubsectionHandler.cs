using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.store
{
    /// The store scene's tab buttons: opens a tab by clicking the button named after the shop state.
    public class OpenStoreSubsectionHandler : MonoBehaviour
    {
        public IEnumerator OpenStoreSubsection(GoToStore.ShopState state)
        {
            string name = state.ToString();
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                // Tab buttons must be named exactly like the ShopState value; inactive buttons are
                // searched as well.
                if (button.gameObject.name == name)
                {
                    button.OnPointerClick(new PointerEventData(EventSystem.current));
                    // Only the first matching button is clicked.
                    yield break;
                }
            }
            Debug.LogWarningFormat("OpenStoreSubsectionHandler - no store tab button named {0}", name);
        }
    }
}
