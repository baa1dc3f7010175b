/*
 * Checks that InstantiateOrShowFromEvent, through a TriggeredInstantiator, makes the dialog under
 * the button on the first Event_DisplayInstance call. After the dialog has been closed by
 * deactivating it, the next call shows that same instance again instead of making another.
 */
using phoenix.login.ui;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// A dialog of the login screen made the first time it is asked for, and shown again after that.
    public class DialogTests : Phoenix.Tests.UI.UiTest
    {
        [Fact]
        public void TheDialogIsMadeOnceAndShownAgainAfterItWasClosed()
        {
            var prefab = new GameObject("LanguageDialog");
            // The prefab is inactive, so its clone starts inactive and the test opens it itself.
            prefab.SetActive(false);
            var button = Create<InstantiateOrShowFromEvent>();
            var instantiator = button.gameObject.AddComponent<TriggeredInstantiator>();
            Set(instantiator, "prefab", prefab);
            Set(button, "instantiator", instantiator);

            button.Event_DisplayInstance();
            Assert.Equal(1, button.transform.childCount);
            var dialog = button.transform.GetChild(0).gameObject;
            dialog.SetActive(true);
            // The dialog stays open for one frame before it is closed.
            Frames(1);
            dialog.SetActive(false);

            button.Event_DisplayInstance();
            Assert.Equal(1, button.transform.childCount);
            // The child count is unchanged and the original instance is active again.
            Assert.True(dialog.activeSelf);
        }
    }
}
