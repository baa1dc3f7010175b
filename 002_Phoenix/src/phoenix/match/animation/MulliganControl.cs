using System;
using solnerex.core.match.selection;
using solnerex.core;
using phoenix.match.commands.animation;
using phoenix.match.commands;
using phoenix.match.data;
using phoenix.animation;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.animation.paths;
using solnerex.core.match;
using solnerex.core.data.composition;
using solnerex.core.commands;
using phoenix.data;
using phoenix.enums;
using phoenix.analytics;

namespace phoenix.match.animation
{
    /// <summary>
    /// Controls the cards in the Mulligan.
    /// This controls the visual state of cards, but not their static position during the offer of the
    /// mulligan. This means that the visual state of the before/after mulliganing blank cards in the
    /// UI are controlled by <see cref="MulliganControl" />, but not their static 2D UI position.
    /// </summary>
    public sealed class MulliganControl : MonoBehaviour
    {
        #region Constants

        /// <summary>
        /// Seconds of unscaled time. Reaching it only logs a warning; the wait for the choice goes
        /// on.
        /// </summary>
        const float TIMEOUT = 40;

        #endregion

        #region Inspector Fields

        /// <summary>
        /// Delays handed to StaggeredMove to space out successive cards. Each defaults to 1.
        /// </summary>
        [Header("Stagger settings")]
        [SerializeField]
        float playerFirstDrawStagger = 1;
        [SerializeField]
        float playerReturnStagger = 1;
        [SerializeField]
        float playerRedrawStagger = 1;
        [SerializeField]
        float playerMoveHandStagger = 1;
        [SerializeField]
        float opponentFirstDrawStagger = 1;
        [SerializeField]
        float opponentReturnStagger = 1;
        [SerializeField]
        float opponentRedrawStagger = 1;

        #endregion


        #region Public Fields

        /// <summary>
        /// While true, Update does not build the mulligan buttons even when a mulligan choice is
        /// current.
        /// </summary>
        public bool InMulliganSequence;
        /// <summary>
        /// Set when the buttons are shown. Cleared as soon as a choice is made, even when that
        /// choice is still waiting to be sent.
        /// </summary>
        public bool MulliganChoicePresented;

        public string soundNamePlayer1Mulligan;
        public string soundNamePlayer2Mulligan;

        #endregion

        #region Private Fields

        /// <summary>
        /// The same list instance is handed to the ListCardArea in Awake, so edits here change what
        /// that area shows.
        /// </summary>
        VersionedList<DataComposition> cards = new VersionedList<DataComposition>();
        ListCardArea mulliganCards;
        Selection _selection;
        Selection selection
        {
            // Looked up lazily and cached once found; a null result is looked up again on the next
            // access.
            get { return _selection == null ? _selection = Selection.Get() : _selection; }
        }

        [SerializeField]
        AvatarEffects avatarEffects;

        /// <summary>
        /// While true, Update keeps the mulligan UI up after the mulligan choice has gone.
        /// </summary>
        public bool ForceKeep = false;

        /// <summary>
        /// Stops Update from rebuilding the UI every frame while a mulligan choice stays current.
        /// </summary>
        bool buttonsCreated;

        #endregion

        #region Properties

        public float PlayerFirstDrawStagger
        {
            get { return playerFirstDrawStagger; }
        }

        public float PlayerReturnStagger
        {
            get { return playerReturnStagger; }
        }

        public float PlayerRedrawStagger
        {
            get { return playerRedrawStagger; }
        }

        public float PlayerMoveHandStagger
        {
            get { return playerMoveHandStagger; }
        }

        public float OpponentFirstDrawStagger
        {
            get { return opponentFirstDrawStagger; }
        }

        public float OpponentReturnStagger
        {
            get { return opponentReturnStagger; }
        }

        public float OpponentRedrawStagger
        {
            get { return opponentRedrawStagger; }
        }

        #endregion

        #region MonoBehaviour

        void Awake()
        {
            mulliganCards = GetComponent<ListCardArea>();
            // The list is shared rather than copied.
            mulliganCards.Cards = cards;
        }

        void Update()
        {
            if (!InMulliganSequence)
            {
                if (selection.CurrentChoice is IMulliganChoice && !buttonsCreated)
                {
                    // If we're in mulligan mode and we haven't created UI, create it.
                    CreateButtonsInstance(true);
                }
            }

            if (buttonsCreated && !ForceKeep && !(selection.CurrentChoice is IMulliganChoice))
            {
                // If there's a mulligan UI present, but we aren't supposed to be in mulliganing anymore, remove the UI.
                avatarEffects.DismissChoice();
                // Reset so that a later mulligan choice builds the UI again.
                buttonsCreated = false;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Sets the mulligan cards (list cards) to the entities given in cardsOnDisplay.
        /// </summary>
        /// <param name="cardsOnDisplay"></param>
        public void SetMulliganCards(IList<EntityComponent> cardsOnDisplay)
        {

            // Replaces the whole display. Entities without a Composition are skipped, and this is
            // logged only in the editor.
            cards.Clear();
            foreach (var entity in cardsOnDisplay)
            {
                if (entity.Composition != null)
                {
                    cards.Add(entity.Composition);
                }
                else if (Application.isEditor)
                {
                    Debug.LogError("MulliganControl, trying to add null into cards!");
                }
            }
        }

        /// <summary>
        /// Removes all the entities from the mulligan control.
        /// </summary>
        public void Clear()
        {
            cards.Clear();
        }

        /// <summary>
        /// Clears the displayed entities from the UI, and then animates them back into the player's hand. After this
        /// coroutine, the entities are cleared from being displayed in mulligan.
        /// </summary>
        public IEnumerator ClearAndMove()
        {
            // With nothing displayed, the coroutine ends at once and nothing moves.
            if (cards.Any())
            {
                CardAnimations paths = CardAnimations.Get();
                var mulliganEntities = cards.Select(x => x.GetOne<EntityComponent>()).ToList();
                AnimationMatchData match = AnimationMatchData.Find();
                foreach (var entity in mulliganEntities)
                {
                    // The entities join Player1's hand before the move is built.
                    match.Entities.Player1.Hand.AddChild(entity);
                }

                // The move starts from the current render configuration and covers every entity,
                // one PlayerMoveHandStagger apart.
                var move = new StaggeredMove(mulliganEntities, PlayerMoveHandStagger, paths.PlayerMulliganToHand, Finder.FindOrThrow<RendererManager>().GetCards(64), mulliganEntities.Count);
                // The display is emptied before the move runs; the move works from
                // mulliganEntities, which still holds the entities.
                Clear();
                yield return move;
            }
        }

        /// <summary>
        /// Makes a mulligan choice. This will keep/redraw the cards when the renderer detects its current SelectionAdvance,
        /// if it is a mulligan selection offer.
        /// </summary>
        /// <param name="redraw">True if you would like to redraw.</param>
        public void MakeMulliganChoice(bool redraw)
        {
            // If the mulligan choice is already offered, the decision is sent now; otherwise a
            // coroutine waits for the choice to appear.
            var choice = selection != null ? selection.CurrentChoice as IMulliganChoice : null;
            if (choice != null)
            {
                choice.MakeMulliganChoice(redraw);
                tryAdvance(redraw);
            }
            else
            {
                Debug.LogWarningFormat("CurrentChoice from {0} is not an IMulliganChoice, is {1}.", selection == null ? "(null)" : "selection", selection == null || selection.CurrentChoice == null ? "(null)" : selection.CurrentChoice.GetType().Name);
                StartCoroutine(waitForSelection(redraw));
            }
            // Cleared on both paths, so the flag drops before a deferred choice is actually made.
            MulliganChoicePresented = false;
        }

        /// <summary>
        /// Polls the selection once per frame with no limit. After TIMEOUT seconds it logs a single
        /// warning and keeps waiting.
        /// </summary>
        private IEnumerator waitForSelection(bool redraw)
        {
            IMulliganChoice choice = null;
            float timeOutStamp = Time.unscaledTime + TIMEOUT;
            bool timedOut = false;
            while (choice == null)
            {
                // timedOut keeps the warning to one log per wait.
                if (!timedOut && Time.unscaledTime > timeOutStamp) // If the choice is still null and we've reached the time out stamp...
                {
                    timedOut = true;
                    Debug.LogWarningFormat("Waited over {0} seconds for mulligan choice to be offered.", TIMEOUT);
                }
                choice = selection.CurrentChoice as IMulliganChoice;
                yield return null;
            }
            choice.MakeMulliganChoice(redraw);
            tryAdvance(redraw);
        }

        /// <summary>
        /// Logs the analytics message and then advances the offer. With no selection or offer, it
        /// only logs an error and nothing is sent.
        /// </summary>
        private void tryAdvance(bool redraw)
        {
            if (selection == null)
            {
                Debug.LogError("Selection is null, cannot advance mulligan.");
            }
            else if (selection.CurrentOffer == null)
            {
                Debug.LogError("CurrentOffer is null, cannot advance mulligan.");
            }
            else
            {
                var str = redraw ? "TMP_MulliganRedrawSent" : "TMP_MulliganKeepSent";
                phoenix.analytics.AnalyticsManager.LogSceneChangeMessage(str);

                selection.CurrentOffer.Advance();
            }
        }

        public void CreateButtonsInstance(bool skipIntro)
        {
            // The flags are set before the UI command runs, so Update will not start a second one.
            buttonsCreated = true;
            MulliganChoicePresented = true;
            Finder.FindOrThrow<solnerex.core.commands.CommandExecutor>().Execute(avatarEffects.ShowUI(skipIntro));

        }

        /// <summary>
        /// Sets the mulliganed/kept states of the mulligan GUI buttons to the state of the mulligan selection,
        /// including whether the buttons should be activated.
        /// </summary>
        public void SetButtonStates()
        {
            var buttonHandler = Finder.FindOrThrow<MulliganButtonHandler>();
            buttonHandler.UpdateButtonStates();
        }

        #endregion

        public static MulliganControl Find()
        {
            return Finder.FindOrThrow<MulliganControl>();
        }

        /// <summary>
        /// The path and stagger depend on the flags. initial is only read, as the start of each
        /// card's move.
        /// </summary>
        public static StaggeredMove CreateMove(MulliganControl mulligan, IList<EntityComponent> movedCards, bool isMulliganOffer, bool isReconnect, [WillOnlyRead] IDictionary<DataComposition, VisibilityConfiguration> initial)
        {
            PathAnimator path;
            float stagger;
            GetPathAndStagger(mulligan, isMulliganOffer, isReconnect, out path, out stagger);
            return new StaggeredMove(movedCards, stagger, path, initial, movedCards.Count);
        }

        /// <summary>
        /// A mulligan offer wins over a reconnect. For example, isMulliganOffer and isReconnect
        /// both true give PlayerDeckToMulligan.
        /// </summary>
        private static void GetPathAndStagger(MulliganControl mulligan, bool isMulliganOffer, bool isReconnect, out PathAnimator path, out float stagger)
        {
            var paths = CardAnimations.Get();
            if (isMulliganOffer)
            {
                path = paths.PlayerDeckToMulligan;
                stagger = mulligan.PlayerFirstDrawStagger;
            }
            else if (isReconnect)
            {
                // On a reconnect, the default path is used with the player's first-draw stagger.
                path = paths.DefaultPath;
                stagger = mulligan.PlayerFirstDrawStagger;
            }
            else
            {
                path = paths.OpponentDeckToHand;
                stagger = mulligan.OpponentFirstDrawStagger;
            }
        }
    }
}
