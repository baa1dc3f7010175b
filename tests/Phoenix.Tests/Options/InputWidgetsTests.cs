/*
 * Checks pointer- and axis-driven widgets by feeding simulated input and stepping frames. The quit
 * button test presses inside fixed bounds and releases either inside or outside them. The drag
 * test sets and clears the dragged card on a ClickAndDrag and watches a collider that follows it.
 * The tooltip test flips availability and interactivity, and the scroll test feeds a named axis to
 * a scrollbar.
 */
using phoenix.landing;
using phoenix.match.clickanddrag;
using phoenix.UI;
using phoenix.UI.widgits.scroll;
using solnerex.core.input.compositeModule.inputDetection;
using solnerex.core.input;
using solnerex.core.match;
using Phoenix.Tests.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Options
{
    /// Widgets around the options that answer the pointer: the login's quit button, colliders off while a card is dragged, tooltips.
    public class InputWidgetsTests : UiTest
    {
        /// <summary>
        /// Presses at one point, moves to another in the next frame and releases in the third. Each
        /// step gets its own frame so the input is seen as press, move and release.
        /// </summary>
        static void press(Vector2 at, Vector2 release)
        {
            Input.mousePresent = true;
            Input.mousePosition = at;
            Input.SetMouseButton(true);
            Frames(1);
            Input.mousePosition = release;
            Frames(1);
            Input.SetMouseButton(false);
            Frames(1);
        }

        [Fact]
        public void ClickingTheLoginsQuitButtonOpensTheAuthenticationDialogButDraggingOffItDoesNot()
        {
            Create<InputManager>();
            var button = Create<LoginCancelQuitButton>();
            // Bounds centred at (100, 100) with size 40 cover 80 to 120 on each axis.
            Set(button.gameObject.AddComponent<MonoBounds>(), "center", new Vector3(100, 100, 0));
            Set(button.GetComponent<MonoBounds>(), "size", new Vector3(40, 40, 1));
            button.AuthDialog = new GameObject("auth");
            button.AuthDialog.SetActive(false);
            Frames(1);

            // A release at x = 300 falls outside the bounds, so the dialog stays closed; a release
            // at (105, 98) falls inside and opens it.
            press(new Vector2(100, 100), new Vector2(300, 100));
            Assert.False(button.AuthDialog.activeSelf);

            press(new Vector2(100, 100), new Vector2(105, 98));
            Assert.True(button.AuthDialog.activeSelf);
        }

        [Fact]
        public void TheDropTargetsColliderIsOffWhileACardIsDragged()
        {
            Create<InputManager>();
            var drag = Create<TrackDraggingObjectStatus>().gameObject.AddComponent<ClickAndDrag>();
            var target = new GameObject("drop target");
            target.AddComponent<BoxCollider>();
            target.AddComponent<SetColliderFromDraggingObjectStatus>();
            Frames(1);
            Assert.True(target.GetComponent<BoxCollider>().enabled);

            // Two frames are stepped after each change before the collider is read.
            drag.DraggedCard = new EntityComponent(new EntityID(3));
            Frames(2);
            Assert.False(target.GetComponent<BoxCollider>().enabled);

            drag.DraggedCard = null;
            Frames(2);
            Assert.True(target.GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void TheModeTooltipSaysWhyTheModeIsUnavailable()
        {
            var button = Create<Button>();
            var tooltip = button.gameObject.AddComponent<SetTooltipSourceFromBulwarkAndModeAvailable>();
            tooltip.TooltipString = "Play a game";
            Set(tooltip, "disabledTooltipString", "Finish your game first");
            Set(tooltip, "featureDisabledTooltipString", "Coming soon");
            Frames(1);
            // Before any availability event arrives, the feature-disabled text is shown.
            Assert.Equal("Coming soon", tooltip.Data);

            tooltip.Event_SetAvailableStatus(true);
            Assert.Equal("Play a game", tooltip.Data);

            // Making the button non-interactable yields the unavailable text at once, with no
            // frame stepped.
            button.interactable = false;
            Assert.Equal("Finish your game first", tooltip.Data);
        }
    
        [Fact]
        public void AStickScrollsTheListBySteps()
        {
            Create<EventSystem>().gameObject.AddComponent<InputDetector>();
            var scrollbar = Create<Scrollbar>();
            scrollbar.direction = Scrollbar.Direction.TopToBottom;
            scrollbar.value = 0.5f;
            // The component is bound to the ScrollVertical axis, the same name the input below
            // sets.
            Set(scrollbar.gameObject.AddComponent<ScrollOnAxisInput>(), "inputId", "ScrollVertical");
            Frames(2);
            Assert.Equal(0.5f, scrollbar.value);

            Input.SetAxis("ScrollVertical", 1f);
            Frames(1);
            // One frame at axis 1 with top-to-bottom direction moves the value from 0.5 to 0.47.
            Assert.Equal(0.47f, scrollbar.value, 3);

            // Flipping both the direction and the axis sign keeps the value falling: after two
            // frames, 0.47 becomes 0.44, again a change of 0.03.
            scrollbar.direction = Scrollbar.Direction.BottomToTop;
            Input.SetAxis("ScrollVertical", -0.5f);
            Frames(2);
            Assert.Equal(0.44f, scrollbar.value, 3);
        }
    }
}
