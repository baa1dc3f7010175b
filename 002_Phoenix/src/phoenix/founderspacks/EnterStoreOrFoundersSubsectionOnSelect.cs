/*
 * Select handler that opens the shop at its subsection while founder's packs exist and the store
 * has not been seen, and otherwise goes to the goto button's scene.
 */
using phoenix.store;
using solnerex.core.commands;
using UnityEngine;
namespace phoenix.founderspacks
{
    public class EnterStoreOrFoundersSubsectionOnSelect : MonoBehaviour
    {
        [SerializeField]
        private OpenShopButton openShopButton;
        [SerializeField]
        private GotoSceneButton gotoSceneButton;

        public void Event_EnterStoreOrSubsection()
        {
            if (FoundersPackUtil.HavePacksAndHasNotSeenStore())
            {
                openShopButton.OpenShopAtSubsection();
            }
            else
            {
                gotoSceneButton.GoToScene();
            }
        }
    }
}
