/*
 * Drives one pack item in the open-packs carousel. It turns hover, scroll, swipe and select events
 * into changes of the shared layout's SelectedIndex, and opens the pack when an owned pack that is
 * already selected is selected again. It also keeps the pack's Animator parameters and name label
 * in step with the selection. InstantiatePackItems must call Initialize before the first update.
 * Each frame, update acts only on transitions of the controller's OpenInProgress and the
 * positioner's ItemsInMotion.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.input.compositeModule;
using solnerex.core.localization;
using solnerex.core.data.composition;
using phoenix.layout;
using phoenix.packs;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.commerce.openPackDisplay
{
    public class HandlePackInput : Subscriber<ProductData>
    {
        public int ItemIndex { get; private set; }
        private PositionPackItems packItemPositioner;
        private OpenPacksController openPacksController;
        private ContextAndDepthArcLayoutArea layoutArea;
        private CreateAndSetAnimatedPack animatedPackCreator;
        [SerializeField]
        private Animator packAnimator;
        [SerializeField]
        private GameObject controllerHover;
        [SerializeField]
        private TriggerPackEventsFromInput packOpenButton;
        [SerializeField]
        private Selectable packOpenSelectable;
        [SerializeField]
        private Text nameLabel;
        [SerializeField]
        private float nameFadeDuration = .3f;
        /// <summary>
        /// Starts true so the first frame in which the positioner reports items at rest counts as a
        /// transition and sets up this item's display.
        /// </summary>
        private bool inMotion = true;
        private const string gamepadInputName = "Gamepad";
        private const string clickedParamName = "Clicked";
        private const string hoveredParamName = "Hover";
        private const string jiggleParamName = "Jiggle";
        /// <summary>
        /// These mirror the Clicked and Hover animator bools so they can be reset only when they
        /// are actually set.
        /// </summary>
        private bool displayingAsClicked = false;
        private bool displayingAsHovered = false;
        private bool cachedOpenInProgress = false;

        /// <summary>
        /// True only when a model is bound and its composition's CountData count is above zero;
        /// with no model, the pack counts as not owned.
        /// </summary>
        private bool packIsOwned
        {
            get
            {
                if (model == null)
                {
                    return false;
                }
                return model.Composition.GetOne<CountData>().Count > 0;
            }
        }

        public void Initialize(int index, PositionPackItems packItemPositioner, OpenPacksController openPacksController, ContextAndDepthArcLayoutArea layoutArea, CreateAndSetAnimatedPack animatedPackCreator)
        {
            ItemIndex = index;
            this.packItemPositioner = packItemPositioner;
            this.openPacksController = openPacksController;
            this.layoutArea = layoutArea;
            this.animatedPackCreator = animatedPackCreator;
        }

        protected override void update()
        {
            base.update();

            // When an opening finishes, the selected, resting pack that was shown as clicked drops
            // its Clicked state.
            if (cachedOpenInProgress != openPacksController.OpenInProgress)
            {
                cachedOpenInProgress = openPacksController.OpenInProgress;

                bool isSelectedItem = isSelectedIndex() && !inMotion;
                if (isSelectedItem && displayingAsClicked && !cachedOpenInProgress)
                {
                    displayingAsClicked = false;
                    packAnimator.SetBool(clickedParamName, false);
                }
            }

            // On each start or end of carousel motion: once motion stops, the selected item hides
            // its gamepad hover marker and takes UI selection for its open button. Every item then
            // refreshes its display.
            if (inMotion != packItemPositioner.ItemsInMotion)
            {
                inMotion = packItemPositioner.ItemsInMotion;

                bool isSelectedItem = isSelectedIndex() && !inMotion;
                if (isSelectedItem)
                {
                    if (isControllerInput())
                    {
                        controllerHover.SetActive(false);
                    }

                    EventSystem.current.SelectIfAllowed(packOpenSelectable);
                }

                updateVisualDisplay(isSelectedItem);
            }
        }

        private void updateVisualDisplay(bool isSelectedItem)
        {
            // Unselected items lose Clicked and Hover. The name label fades to alpha 1 only on the
            // selected item, and an openable pack gets the Jiggle trigger.
            if (!isSelectedItem)
            {
                if (displayingAsClicked)
                {
                    displayingAsClicked = false;
                    packAnimator.SetBool(clickedParamName, false);
                }

                if (displayingAsHovered)
                {
                    displayingAsHovered = false;
                    packAnimator.SetBool(hoveredParamName, false);
                }
            }

            float alpha = isSelectedItem ? 1 : 0;
            nameLabel.CrossFadeAlpha(alpha, nameFadeDuration, false);

            if (canBeOpened())
            {
                packAnimator.SetTrigger(jiggleParamName);
            }
        }

        public void Event_PackHovered()
        {
            if (canBeOpened())
            {
                displayingAsHovered = true;
                packAnimator.SetBool(hoveredParamName, true);
            }

            // The gamepad hover marker appears on any item that isn't the selected index or isn't
            // owned. Owned, selected items use the Hover animation set above instead.
            if (!isSelectedIndex() || !packIsOwned)
            {
                if (isControllerInput())
                {
                    controllerHover.SetActive(true);
                }
            }
        }

        public void Event_PackUnhovered()
        {
            displayingAsHovered = false;
            packAnimator.SetBool(hoveredParamName, false);

            if (isControllerInput())
            {
                controllerHover.SetActive(false);
            }
        }

        /// <summary>
        /// Scroll and swipe handlers do nothing while items move or a pack is opening. No bounds
        /// check is made here.
        /// </summary>
        public void Event_PackScrolledUp()
        {
            if (!inMotion && !openPacksController.OpenInProgress)
            {
                layoutArea.SelectedIndex--;
            }
        }

        public void Event_PackScrolledDown()
        {
            if (!inMotion && !openPacksController.OpenInProgress)
            {
                layoutArea.SelectedIndex++;
            }
        }

        public void Event_PackSelected()
        {
            if (!inMotion && !openPacksController.OpenInProgress && packIsOwned)
            {
                // If another item was selected, this press only scrolls to it, and the pack opens
                // on a later press. Example: selection 2, this item 4, so the selection becomes 4
                // and nothing opens.
                bool autoScrolled = layoutArea.SelectedIndex != ItemIndex;

                layoutArea.SelectedIndex = ItemIndex;

                // A set the controller can't open shows an OK prompt naming the set. The name
                // stays empty if the set number isn't found.
                if (!openPacksController.CanOpenPackFromSet(model.SetNumber))
                {
                    string name = string.Empty;
                    phoenix.data.sets.Set set;
                    if (Finder.FindOrThrow<phoenix.data.sets.SetFiltersProvider>().GetSetFromSetNumber(model.SetNumber, out set))
                    {
                        name = L.LT(set.Name);
                    }

                    CommandUtil.Execute(new DisplayPhoenixPrompt(
                        PhoenixModalScope.LoggedInSession,
                        new OkPrompt(new LocalizedString("packopening.setunavailable", name), null)));
                }
                else if (!autoScrolled)
                {
                    openPack();
                }
            }
        }

        private void openPack()
        {
            // Clicked stays set until update sees OpenInProgress turn false. The next archetype ID
            // is read before the animated pack is created and OpeningAPack receives this item's
            // animator.
            displayingAsClicked = true;
            packAnimator.SetBool(clickedParamName, true);
            ArchetypeID archetypeToOpen = openPacksController.Model.GetNextPackIDToOpen(model.SetNumber);
            animatedPackCreator.CreatePackFromSetNumber(model.SetNumber);
            openPacksController.OpeningAPack(archetypeToOpen, packAnimator, model.SetNumber);
        }

        public void Event_PackSwipedLeft()
        {
            if (!inMotion && !openPacksController.OpenInProgress)
            {
                layoutArea.SelectedIndex++;
            }
        }

        public void Event_PackSwipedRight()
        {
            if (!inMotion && !openPacksController.OpenInProgress)
            {
                layoutArea.SelectedIndex--;
            }
        }

        private bool isSelectedIndex()
        {
            return ItemIndex == layoutArea.SelectedIndex;
        }

        private bool isControllerInput()
        {
            return packOpenButton.CurrentInputModuleType == gamepadInputName;
        }

        /// <summary>
        /// A pack can be opened only when it is the selection, the carousel is at rest and at least
        /// one pack is owned.
        /// </summary>
        private bool canBeOpened()
        {
            return !inMotion && isSelectedIndex() && packIsOwned;
        }
    }
}
