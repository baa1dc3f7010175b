/*
 * Opens the store. It starts a scene transition to the Store scene, followed by a coroutine that
 * polls each frame until the active scene is named "Store", then finds the GameObject named by
 * buttonToClick and sends it a simulated pointer click.
 */
using System.Collections;
using solnerex.core.commands;
using phoenix.UI.globalNav;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace phoenix.store
{
    [RequireComponent(typeof(Button))]
    class BuyPacksButton : MonoBehaviour
    {

        [SerializeField]
        private string buttonToClick = "BuyPacksButton";

        public BuyPacksButton() { }

        public void OpenBoosterShop()
        {
            solnerex.core.commands.CommandUtil.Execute(
                new SceneTransition(PhxScenes.Store)
                    .Then(
                        toggleShopSubsection()
                        )
                   );
        }

        private IEnumerator toggleShopSubsection()
        {
            while (SceneManager.GetActiveScene().name != "Store")
            {
                Debug.Log("Waiting for store.");
                yield return null;
            }

            // Throws if no object with that name exists or if it has no Button.
            var newButton = GameObject.Find(buttonToClick).GetComponent<Button>();
            newButton.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }
}
