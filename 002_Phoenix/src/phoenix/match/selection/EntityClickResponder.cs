/*
 * Turns pointer presses on match entities into steps of the current selection, running one
 * coroutine at a time as its state. Idle waits for a fresh press while a selection choice exists,
 * then hands it to click, drag or sticky-drag routines, which move on by starting another state or
 * by calling ClearDrag, which restarts Idle. Update restarts Idle whenever currentState is missing
 * or has completed, and the SelectionEnded event stops the running state and also returns to Idle.
 * Before a selection is applied, TrySelect raises a client trigger through ClientEventResponder
 * and goes ahead only if that trigger was not denied. The dragged card and the moat flag are
 * published on the shared ClickAndDrag component.
 */
namespace phoenix.match.selection
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using solnerex.core;
    using solnerex.core.archetypes;
    using solnerex.core.commands;
    using solnerex.core.data.composition;
    using solnerex.core.endorsement;
    using solnerex.core.eventTriggers;
    using solnerex.core.eventTriggers.clientTriggers;
    using solnerex.core.ids;
    using solnerex.core.input;
    using solnerex.core.video;
    using solnerex.core.input.click;
    using solnerex.core.match;
    using solnerex.core.match.selection;
    using solnerex.core.subscriptions;

    using phoenix.data;
    using phoenix.data.Cards;
    using phoenix.eventTriggers.clientTriggers;
    using phoenix.eventTriggers.commands;
    using phoenix.match.clickanddrag;
    using phoenix.match.delorean;
    using phoenix.match.selection.withActions;
    using phoenix.util;

    using UnityEngine;

    internal class EntityClickResponder : MonoBehaviour
    {
        /// <summary>
        /// Movement tolerance in inches. ClickSlop converts it to pixels with the screen DPI, so at
        /// 0.3 inches on a 160 DPI screen a press may move 48 pixels and still count as a click
        /// rather than a drag.
        /// </summary>
        public float clickSlopInches = 0.3f;

        /// <summary>
        /// Read only for its pixelHeight when the moat line is computed.
        /// </summary>
        public Camera DragCamera = null;

        /// <summary>
        /// Gates DebugLog output.
        /// </summary>
        public bool Logging = false;

        /// <summary>
        /// Seconds of unscaled time. A press whose release is first seen later than this after it
        /// went down is dropped by WaitForDragOrRelease rather than treated as a click.
        /// </summary>
        public float LongPressTimeout = 0.3f;

        /// <summary>
        /// Fraction of DragCamera's pixel height. At 0.2 on a 1080 pixel tall camera the moat line
        /// is at y = 216, and drag positions higher than that count as above the moat.
        /// </summary>
        public float MoatHeight = 0.2f;

        /// <summary>
        /// Raised by both DragEntity overloads when a drag begins, with the dragged entity.
        /// </summary>
        public UnityEventForEntityComp OnStartedDraggingEntityToPlay = null;

        /// <summary>
        /// Raised when a DragEntity routine stops following the cursor. The sticky overload raises
        /// it before it hands off to the press-driven overload, which raises the start event again.
        /// </summary>
        public UnityEventForEntityComp OnStoppedDraggingEntityToPlay = null;

        /// <summary>
        /// Multiplied by Time.deltaTime to form the lerp factor in calculateVelocity. At 10 and 60
        /// frames per second the factor is about 0.167, so the smoothed speed moves a sixth of the
        /// way toward the latest frame's displacement each frame.
        /// </summary>
        public float VelocityAveraging = 10f;

        // ReSharper disable once InconsistentNaming

        private ClickAndDrag clickAndDrag;

        /// <summary>
        /// Provides Player1AccountID, which is compared with the active player to detect an attack
        /// selection in progress.
        /// </summary>
        private CurrentMatch currentMatch;

        /// <summary>
        /// The running state coroutine wrapped as a Command. Update and HandleSelectionEnded read
        /// its Completed flag, and startNewState overwrites it.
        /// </summary>
        private Command currentState;

        /// <summary>
        /// Static scratch buffer filled by GetTargetingEntitiesRecursive in GetSelectableEntities
        /// and cleared right after use. It is shared by every instance and call, so it must be
        /// empty when a query starts.
        /// </summary>
        private static readonly List<EntityID> targetingEffects = new List<EntityID>();

        /// <summary>
        /// Static scratch buffer for GetTargetlessStackEntries, cleared after each use for the same
        /// reason as targetingEffects.
        /// </summary>
        private static readonly List<EntityID> targetlessEntities = new List<EntityID>();

        // ReSharper disable once InconsistentNaming

        private bool idle;

        // ReSharper disable once InconsistentNaming

        private InputManager input;

        // ReSharper disable once InconsistentNaming

        private AnimationMatchData match;

        /// <summary>
        /// Source of the selection timeline, whose Entities map resolves IDs for reveal dialogs and
        /// player checks.
        /// </summary>
        private MatchQueues matchQueues;

        /// <summary>
        /// Reconciles a play before a drag starts and predicts where a released card goes using the
        /// drag velocity.
        /// </summary>
        private PlayPredictor playPredictor;

        /// <summary>
        /// Opens the reveal dialog when a press or drop matches several entities, and lists the
        /// cards already revealed.
        /// </summary>
        private RevealDialogInstantiator RevealDialogCreator;

        /// <summary>
        /// CurrentOffer is the first node of the selection in progress and CurrentChoice is the
        /// node now being filled, so the two are equal only at the first step.
        /// </summary>
        private Selection selection;

        /// <summary>
        /// True while Idle is waiting for a new press.
        /// </summary>
        public bool IsIdle => this.idle;

        /// <summary>
        /// Null whenever the current choice is not an entity-list node, for example while an
        /// ability is being chosen.
        /// </summary>
        private IEntityListSelection entitySelection => this.selection.CurrentChoice as IEntityListSelection;

        /// <summary>
        /// Null whenever the current choice is not an action node.
        /// </summary>
        private IActionSelection abilitySelection => this.selection.CurrentChoice as IActionSelection;

        /// <summary>
        /// Pixel form of clickSlopInches, compared with press displacements.
        /// </summary>
        private float ClickSlop => this.clickSlopInches * ScreenResolution.DPI;

        /// <summary>
        /// Pixel y of the moat line, for example 1080 * 0.2 = 216.
        /// </summary>
        private float actualMoatHeight => this.DragCamera.pixelHeight * this.MoatHeight;

        /// <summary>
        /// Unity screen y grows upward from the bottom edge, so this is true once the drag is
        /// higher on screen than the moat line.
        /// </summary>
        private bool aboveMoat => this.clickAndDrag.DragPosition.y > this.actualMoatHeight;

        /// <summary>
        /// Projects the drag position to a world point 40 units in front of the main camera.
        /// Velocity is measured in these world units.
        /// </summary>
        private Vector3 cursorWorldPos =>
            Camera.main.ScreenToWorldPoint(
                VectorUtil.withZ((Vector3)this.clickAndDrag.DragPosition, 40f));

        /// <summary>
        /// Guards against stacking a second Idle. StartCoroutine runs Idle synchronously up to its
        /// first yield, so the idle flag is already set when this returns.
        /// </summary>
        private void startNewIdle()
        {
            if (!this.idle)
            {
                this.startNewState(this.Idle());
            }
        }

        /// <summary>
        /// Replaces the tracked state without stopping the previous coroutine. Callers do this near
        /// the end of the routine they are leaving, and Unity runs the new routine up to its first
        /// yield before this returns.
        /// </summary>
        private void startNewState(IEnumerator newState)
        {
            this.currentState = newState.AsCommand();
            this.StartCoroutine(this.currentState);
        }

        #region MonoBehavior Methods

        /// <summary>
        /// Finds the collaborators before subscribing to SelectionEnded and starting the first
        /// Idle, because Idle and the handler both read them.
        /// </summary>
        private void Start()
        {
            this.input = InputManager.Find();
            Finder.TryFind(out this.selection);
            Finder.TryFind(out this.matchQueues);
            Finder.TryFind(out this.clickAndDrag);
            Finder.TryFind(out this.playPredictor);
            Finder.TryFind(out this.match);
            Finder.TryFind(out this.currentMatch);
            Finder.TryFind(out this.RevealDialogCreator);

            this.selection.SelectionEnded += this.HandleSelectionEnded;

            this.startNewIdle();
        }

        /// <summary>
        /// Watchdog: every state is expected to hand on to another state before it finishes, so a
        /// completed or missing state means control was lost. idle is reset so that startNewIdle
        /// does not skip the restart.
        /// </summary>
        private void Update()
        {
            if (this.currentState == null || this.currentState.Completed)
            {
                Debug.LogError("No running state! Emergency restart...");
                this.cancelToStart();
                this.idle = false;
                this.startNewIdle();
            }
        }

        /// <summary>
        /// When the selection ends during a click or drag, the running routine is stopped and Idle
        /// starts again. When already idle, Idle simply keeps waiting for a choice to exist.
        /// </summary>
        private void HandleSelectionEnded(ISelectionRoot obj)
        {
            if (!this.idle)
            {
                if (this.currentState != null && !this.currentState.Completed)
                {
                    this.StopCoroutine(this.currentState);
                }

                this.startNewIdle();
            }
        }

        /// <summary>
        /// Clears the flag and unsubscribes so the selection no longer calls back into a destroyed
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            this.idle = false;
            this.selection.SelectionEnded -= this.HandleSelectionEnded;
        }

        #endregion

        /// <summary>
        /// Carries TrySelect's result back to the caller, because an iterator method cannot have
        /// out or ref parameters. Callers read Allowed only after they have enumerated TrySelect to
        /// the end.
        /// </summary>
        private class SelectRequest
        {
            public readonly EntityID Entity;

            // ReSharper disable once RedundantDefaultMemberInitializer
            public bool Allowed = false;

            public SelectRequest(EntityID entity)
            {
                this.Entity = entity;
            }
        }

        /// <summary>
        /// Verifies whether the given entity is selectable, generates the necelssary selection triggers and
        /// sends them, and sets if the user is allowed to make this selection
        /// </summary>
        /// <param name="request">The request, used to return whether the selection is allowed</param>
        /// <returns></returns>
        private IEnumerator TrySelect(SelectRequest request)
        {
            // An unknown entity or a missing choice resets the selection and the drag before
            // throwing, so the responder is back in Idle when the exception propagates.
            if (!this.match.Entities.All.ContainsKey(request.Entity))
            {
                this.cancelToStart();
                this.ClearDrag();
                throw new InvalidOperationException("Tried to select an entity that does not exist.");
            }

            if (this.selection.CurrentChoice == null)
            {
                this.cancelToStart();
                this.ClearDrag();
                throw new InvalidOperationException("Tried to select an entity when we're not in a selection.");
            }

            // The trigger's steps are yielded through this coroutine so that the caller's state
            // waits for them. Denied is read only after the enumeration has finished.
            var clientTrigger = this.setUpRequest(request);
            var signal = Finder.FindOrThrow<ClientEventResponder>().SignalTrigger(clientTrigger);
            while (signal.MoveNext())
            {
                yield return signal.Current;
            }

            // Runs once the trigger has resolved, so Denied holds its final value.
            this.approveRequest(request, clientTrigger);
        }

        /// <summary>
        /// Builds the trigger for a press on an entity. At the first step of the offer this is a
        /// step-one trigger with the entity's archetype. Later steps get a step-two trigger that
        /// also carries the archetype of the first prior selection. Either archetype stays null
        /// when the entity has no ArchIdData.
        /// </summary>
        private ClientTrigger setUpRequest(SelectRequest request)
        {
            ArchetypeID selectedArch = null;
            if (this.match.Entities[request.Entity].Has<ArchIdData>())
            {
                var selectedArchData = this.match.Entities[request.Entity].GetOne<ArchIdData>();
                selectedArch = selectedArchData.ArchetypeID;
            }

            if (this.selection.CurrentChoice == this.selection.CurrentOffer)
            {
                return new SelectionStepOneTrigger(selectedArch, request.Entity);
            }
            else
            {
                ArchetypeID parentArch = null;

                // The pattern match fails when there are no prior selections, which leaves
                // parentArch null.
                if (this.selection.CurrentChoice.GetAllPriorSelections().FirstOrDefault() is EntityID parent &&
                    this.match.Entities[parent].Has<ArchIdData>())
                {
                    var parentArchData = this.match.Entities[parent].GetOne<ArchIdData>();
                    parentArch = parentArchData.ArchetypeID;
                }

                return new PhoenixSelectionStepTwoTrigger(parentArch, selectedArch, request.Entity);
            }
        }

        /// <summary>
        /// Allowed is set whenever an entity-list choice exists and the trigger was not denied,
        /// even when the entity is not in AvailableSelections. Callers use this to unselect an
        /// entity that was already chosen. If anything throws, the exception is logged, the
        /// selection and drag are reset, and Allowed stays false.
        /// </summary>
        private void approveRequest(SelectRequest request, ClientTrigger trigger)
        {
            try
            {
                if (this.entitySelection != null && !trigger.Denied)
                {
                    if (this.entitySelection.AvailableSelections.Contains(request.Entity))
                    {
                        this.entitySelection.Select(request.Entity);
                    }

                    request.Allowed = true;
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                this.cancelToStart();
                this.ClearDrag();
            }
        }

        /// <summary>
        /// Waits until there is a valid primary input up above a valid card. On release, sends feedback to client
        /// about what card was released over.
        /// </summary>
        private IEnumerator Idle()
        {
            // A second Idle ends at once, leaving the first as the waiting state.
            if (this.idle)
            {
                Debug.LogError("Tried to start a second idle!");
                yield break;
            }

            // Set before the first yield so that any startNewIdle call in the same frame sees it.
            this.idle = true;
            // Skips the current frame so that the press which ended the previous state is not read
            // again straight away.
            yield return null;

            // Waits until every press has been released, so a held button from the last
            // interaction cannot start a new one.
            while (this.input.Presses.Count > 0)
            {
                yield return null;
            }

            // Then waits for a choice to exist and for a new press. The flag is cleared before
            // dispatching because the handlers may call startNewIdle themselves.
            while (this.selection.CurrentChoice == null || !this.input.AnyPressStarted)
            {
                yield return null;
            }

            this.idle = false;
            this.handleInitialPress(this.input.Presses.First());
        }

        /// <summary>
        /// A primary press over entities starts a click or drag. A primary press over nothing
        /// returns to Idle. Any other press goes to rightClickCancel.
        /// </summary>
        private void handleInitialPress(Press press)
        {
            if (press.IsPrimaryPress())
            {
                var entities = this.getEntitiesFromHit(press.Down.Hit).ToList();
                if (entities.Any())
                {
                    this.InitialPrimaryPress(press, entities);
                }
                else
                {
                    this.startNewIdle();
                }
            }
            else
            {
                this.rightClickCancel();
            }
        }

        /// <summary>
        /// An offer that implements IIgnoreFirst with IgnoreFirst set keeps its selection on a
        /// right click. Any other offer is cancelled back to its start.
        /// </summary>
        private void rightClickCancel()
        {
            if (this.selection.CurrentOffer as IIgnoreFirst is var firstIgnoredSelection && firstIgnoredSelection
                    != null && firstIgnoredSelection.IgnoreFirst)
            {
                this.startNewIdle();
            }
            else
            {
                this.cancelToStart();
                this.ClearDrag();
            }
        }

        /// <summary>
        /// The list gathers entities that are available now and those already selected, so pressing
        /// a chosen entity can unselect it. Several matches open the reveal dialog and exactly one
        /// starts its press handling. None runs fail feedback as an untracked coroutine beside a
        /// new Idle. Idle's wait for released presses keeps it from reading this press.
        /// </summary>
        private void InitialPrimaryPress(Press press, List<EntityComponent> entities)
        {
            var selectableEntities = new List<EntityID>();
            GetSelectableEntities(selectableEntities, entities, this.entitySelection);
            GetUnselectableEntities(selectableEntities, entities, this.entitySelection);

            if (selectableEntities.Any())
            {
                if (selectableEntities.Count > 1)
                {
                    this.displayReveal(selectableEntities);
                }
                else
                {
                    var entity = this.match.Entities[selectableEntities.Single()];
                    this.initialPressOnSingleEntity(press, entity, selectableEntities);
                }
            }
            else
            {
                var entity = entities.First();
                this.StartCoroutine(
                    this.WaitForDragOrRelease(press, entity, selectableEntities, this.SendFailFeedback,
                        this.SendFailFeedback));
                this.startNewIdle();
            }
        }

        /// <summary>
        /// An entity carrying a SelectionRedirect selects an ability on release instead of being
        /// selected or dragged.
        /// </summary>
        private void initialPressOnSingleEntity(
            Press press,
            EntityComponent entity,
            IList<EntityID> selectable)
        {
            if (entity.Has<SelectionRedirect>())
            {
                this.startNewState(this.WaitForRedirectedClick(press, entity.GetOne<SelectionRedirect>()));
            }
            else
            {
                this.startNewState(this.WaitForDragOrRelease(press, entity, selectable, this.processInputUp, this.processDrag));
            }
        }

        /// <summary>
        /// Only the total displacement between press and release is compared with ClickSlop. A
        /// release farther away selects nothing, and both outcomes return to Idle through
        /// ClearDrag.
        /// </summary>
        private IEnumerator WaitForRedirectedClick(Press press, SelectionRedirect redirect)
        {
            while (!press.Up.HasValue)
            {
                yield return null;
            }

            if ((press.Down.Position - press.Up.Value.Position).magnitude <= this.ClickSlop)
            {
                this.abilitySelection.Select(redirect.Ability);
                this.abilitySelection.Root.Advance();
            }

            this.ClearDrag();
        }

        /// <summary>
        /// Measured when the release is first noticed, not at the release time itself. A press down
        /// at 10.00 s whose release is seen at 10.35 s gives 0.35 &gt; 0.3, so it counts as timed
        /// out.
        /// </summary>
        private bool pressHasTimedOut(Press press)
        {
            return Time.unscaledTime - press.Down.UnscaledTime > this.LongPressTimeout;
        }

        /// <summary>
        /// Straight-line distance from the down position to the current position, in pixels.
        /// </summary>
        private bool pressHasBecomeDrag(Press press)
        {
            bool hasBecomeDrag = (press.Current.Position - press.Down.Position).magnitude > this.ClickSlop;

            return hasBecomeDrag;
        }

        /// <summary>
        /// Waits for a click to release or for a click to be sufficently spatially displaced to become a drag.
        /// </summary>
        /// <param name="onClick"> Routine if click released </param>
        /// <param name="onDragStart">Routine if drag </param>
        private IEnumerator WaitForDragOrRelease(
            Press press,
            EntityComponent entity,
            IList<EntityID> selectable,
            Func<Press, EntityComponent, IList<EntityID>, IEnumerator> onClick,
            Func<Press, EntityComponent, IList<EntityID>, IEnumerator> onDragStart)
        {
            // Each frame, release is checked before drag, so when a press moves past the slop and
            // is released in the same frame it is handled as a click. A timed-out release runs
            // neither handler.
            while (true)
            {
                if (press.Up.HasValue)
                {
                    if (this.pressHasTimedOut(press))
                    {
                        this.ClearDrag();
                    }
                    else
                    {
                        var click = onClick(press, entity, selectable);
                        while (click.MoveNext())
                        {
                            yield return click.Current;
                        }
                    }

                    yield break;
                }

                if (this.pressHasBecomeDrag(press))
                {
                    var dragStart = onDragStart(press, entity, selectable);
                    while (dragStart.MoveNext())
                    {
                        yield return dragStart.Current;
                    }

                    yield break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// The choice between click and drag feedback is made while the command is being built,
        /// before the trigger runs. The feedback command runs only if the trigger is not denied,
        /// and this routine returns without waiting for it.
        /// </summary>
        private IEnumerator SendFailFeedback(Press press, EntityComponent entity, IList<EntityID> selectable)
        {
            var clientTrigger = this.setUpRequest(new SelectRequest(entity.EntityID));
            Finder.FindOrThrow<ClientEventResponder>()
                .SignalTrigger(clientTrigger)
                .AsCommand()
                .Then(
                    x => !clientTrigger.Denied,
                    this.selection.CurrentChoice == this.selection.CurrentOffer
                        ? new ShowFailFeedbackForClickedEntityCommand(entity, 2f).AsCommand()
                        : new ShowFailFeedbackForDraggedEntityCommand(entity, 2f).AsCommand())
                .Execute();
            yield break;
        }

        /// <summary>
        /// Click handler. Several matches reveal, no entity choice returns to Idle, and an entity
        /// that was chosen and is no longer available is unselected. Multi-select or later steps
        /// select directly. At the first single-select step the entity and its lone ability are
        /// auto-selected. Otherwise the sticky click-or-drag path runs.
        /// </summary>
        private IEnumerator processInputUp(Press press, EntityComponent entity, IList<EntityID> selectable)
        {
            if (selectable.Count > 1)
            { // if there are multiple selectable things reveal
                this.displayReveal(selectable);
                yield break;
            }

            if (this.entitySelection == null)
            { // no choice right now select nothing
                Debug.LogWarning("Ignoring press input up as entitySelection is null.");
                this.startNewIdle();
                yield break;
            }

            // Toggling off: the entity was selected earlier and is not offered again, so the click
            // removes it and waits for the next press.
            if (!this.entitySelection.AvailableSelections.Contains(entity.EntityID) &&
                this.entitySelection.PreviousSelections.Contains(entity.EntityID))
            {
                if (this.entitySelection.PreviousSelections.Contains(entity.EntityID))
                {
                    this.entitySelection.Unselect(entity.EntityID);
                }

                this.startNewIdle();
                yield break;
            }

            if (this.entitySelection.MaxToSelect > 1 || this.entitySelection != this.selection.CurrentOffer)
            {
                // more than one entity may be selected or this is not the start of all choices
                this.directSelect(entity, selectable);
                yield break;
            }

            // Taken when the input has no cursor, the entity is not already shown in a reveal
            // dialog and its parent is not a player. After auto-selection, remaining abilities
            // open the action dialog. An advanceable node advances when above the moat. Otherwise
            // a lone player target is tried and the selection is cancelled.
            if (!this.input.Cursor.HasValue && !this.RevealDialogCreator.RevealedCards.Any(
                        card => card.EntityComponent.EntityID == entity.EntityID)
                    && !EntityUtil.IsPlayer(entity.Parent))
            {
                this.selectAsMuchAsAble(entity);
                if (this.abilitySelection != null && this.abilitySelection.AvailableAbilities.Any())
                {
                    this.ambigousActionSelection();
                }
                else if (this.abilitySelection != null && this.abilitySelection.MayAdvance && this.aboveMoat)
                {
                    this.selection.CurrentOffer.Advance();
                    this.ClearDrag();
                }
                else
                {
                    this.autoSelectPlayer();
                    this.cancelToStart();
                    this.ClearDrag();
                }

                yield break;
            }

            // Single requires exactly one selectable ID at this point.
            var stickyDrag = this.clickOrStickyDrag(this.match.Entities[selectable.Single()]);
            while (stickyDrag.MoveNext())
            {
                yield return stickyDrag.Current;
            }
        }

        /// <summary>
        /// True when the node picks multiple targets and the active player is the local player 1
        /// account.
        /// </summary>
        private bool choiceIsMidAttackSelection(ISelectionNode node)
        {
            return node is MultipleSelectionWithTargetsNode && this.match.ActivePlayer == this.currentMatch.Player1AccountID;
        }

        /// <summary>
        /// Drag handler. Entities limited to attacking, or dragged during an attack selection, get
        /// fail feedback unless they are players. For a single match the entity is tried through
        /// TrySelect, and approval decides whether a card drag begins or the selection is only
        /// adjusted.
        /// </summary>
        private IEnumerator processDrag(Press press, EntityComponent entity, IList<EntityID> selectable)
        {
            if (!this.allowAttackDrag(this.entitySelection, entity))
            {
                new ShowFailFeedbackForDraggedEntityCommand(entity, 2f).Execute();
                this.ClearDrag();
                yield break;
            }

            if (selectable.Count == 1)
            {
                // user has just dragged the pointer above an entity
                var entityToSelect = this.match.Entities[selectable.First()];
                var request = new SelectRequest(entityToSelect.EntityID);
                var trySelect = this.TrySelect(request);
                while (trySelect.MoveNext())
                {
                    yield return trySelect.Current;
                }

                // request is filled out with correct approval
                if (request.Allowed)
                {
                    // TrySelect has already selected the entity. It is unselected here because
                    // StartDragEntity selects it again after the play predictor has reconciled it.
                    if (this.selection.CurrentChoice.MayAdvance && this.selection.CurrentChoice.NodeToAdvanceTo() != null)
                    {
                        this.entitySelection.Unselect(entityToSelect.EntityID);
                        this.StartDragEntity(press, entityToSelect, Vector2.zero);
                    }
                    else if (this.entitySelection is MultipleSelectionWithTargetsNode && this.entitySelection.PreviousSelections.Contains(entityToSelect.EntityID))
                    {
                        this.entitySelection.Unselect(entityToSelect.EntityID);
                        this.startNewState(this.processDrag(press, entityToSelect, selectable));
                    }
                    else
                    {
                        // An approved drag that cannot lead further leaves the entity unselected
                        // and ends the drag.
                        if (this.entitySelection.PreviousSelections.Contains(entityToSelect.EntityID))
                        {
                            this.entitySelection.Unselect(entityToSelect.EntityID);
                        }

                        this.ClearDrag();
                    }
                }
                else
                {
                    this.ClearDrag();
                }
            }
            else
            {
                this.ClearDrag();
            }
        }

        /// <summary>
        /// Players offer every targeting action, while other entities offer only targeting actions
        /// that are not attacks. A missing action node yields an empty sequence.
        /// </summary>
        private static IEnumerable<SelectableAction> DragableActions(
            IActionSelection selectionNode,
            EntityComponent entity)
        {
            if (selectionNode == null)
            {
                return Enumerable.Empty<SelectableAction>();
            }

            return !EntityUtil.IsPlayer(entity) ? selectionNode.NonAttackTargetingActions() : selectionNode.TargetingActions();
        }

        /// <summary>
        /// Players may always be dragged. Any other entity is refused when its next node holds only
        /// unit attacks, or when an attack selection is in progress.
        /// </summary>
        private bool allowAttackDrag(IEntityListSelection selectionNode, EntityComponent entity)
        {
            return EntityUtil.IsPlayer(entity) || !(
                       entityMayOnlyAttack(selectionNode, entity) || this.choiceIsMidAttackSelection(selectionNode));
        }

        /// <summary>
        /// `is var node` always matches, so this reduces to whether the node PeekNode returns is an
        /// action node holding only unit attacks.
        /// </summary>
        private static bool entityMayOnlyAttack(IEntityListSelection selectionNode, EntityComponent entity)
        {
            return selectionNode.PeekNode(entity.EntityID) is var node && node is IActionSelection actions
                    && actions.ContainsOnlyUnitAttacks();
        }

        /// <summary>
        /// Used for a click at the first single-select step. After approval the root advances past
        /// the entity step, and the entity's parent decides the follow-up. A denied select returns
        /// to Idle.
        /// </summary>
        private IEnumerator clickOrStickyDrag(EntityComponent entity)
        {
            var request = new SelectRequest(entity.EntityID);
            var trySelect = this.TrySelect(request);
            while (trySelect.MoveNext())
            {
                yield return trySelect.Current;
            }

            if (request.Allowed)
            {
                this.entitySelection.Root.Advance();
                if (EntityUtil.IsHand(entity.Parent) || EntityUtil.IsDeck(entity.Parent))
                {
                    this.clickOrStickyDragHand(entity);
                }
                else
                {
                    this.clickOrStickyDragNonHand(entity);
                }
            }
            else
            {
                this.ClearDrag();
            }
        }

        /// <summary>
        /// Hand and deck cards are expected to have exactly one ability, since Single throws
        /// otherwise. The node advances only when it leads to an entity list, and then the card
        /// follows the cursor until the next press.
        /// </summary>
        private void clickOrStickyDragHand(EntityComponent entity)
        {
            if (this.abilitySelection != null)
            {
                this.abilitySelection.Select(this.abilitySelection.AvailableAbilities.Single().ActionID);
                if (this.abilitySelection.MayAdvance && this.abilitySelection.NodeToAdvanceTo() is IEntityListSelection)
                {
                    this.abilitySelection.Root.Advance();
                }
            }

            this.startNewState(this.DragEntity(entity));
        }

        /// <summary>
        /// Several abilities open the action dialog. A non-targeting activated ability is used at
        /// once. Otherwise the single targeting action is chosen, and the card follows the cursor
        /// unless a lone player target could be picked automatically.
        /// </summary>
        private void clickOrStickyDragNonHand(EntityComponent entity)
        {
            if (this.abilitySelection != null)
            {
                if (this.abilitySelection.AvailableAbilities.Count() > 1)
                { // drag click on non hand input
                    this.ambigousActionSelection();
                }
                else if (this.abilitySelection.NonTargetingActivatedAbilities().Any())
                { // drag click on board input
                    var play = this.abilitySelection.NonTargetingActivatedAbilities().First();
                    this.abilitySelection.Select(play.ActionID);
                    this.abilitySelection.Root.Advance();
                    this.ClearDrag();
                }
                else
                { // drag click on board input
                    this.abilitySelection.Select(this.abilitySelection.TargetingActions().Single().ActionID);
                    this.abilitySelection.Root.Advance();
                    if (this.autoSelectPlayer())
                    {
                        this.ClearDrag();
                    }
                    else
                    {
                        this.startNewState(this.DragEntity(entity));
                    }
                }
            }
            else
            {
                this.autoSelectPlayer();
                this.ClearDrag();
            }
        }

        /// <summary>
        /// Hands the ability node to the ActionSelect dialog and returns to Idle, so the dialog
        /// drives the rest of the selection.
        /// </summary>
        private void ambigousActionSelection()
        {
            ActionSelect actionSelect;
            Finder.TryFind(out actionSelect);
            actionSelect.Open(this.abilitySelection);
            this.ClearDrag();
        }

        /// <summary>
        /// When the select succeeds and no entities remain available, the root advances. After a
        /// reveal, AvailableSelections is unchanged, so the advance depends on what the node
        /// offered before. ClearDrag runs on every path.
        /// </summary>
        private void directSelect(EntityComponent entity, IList<EntityID> selectable)
        {
            if (this.SelectEntityFromAvailableSelections(this.entitySelection, selectable))
            {
                if (!this.entitySelection.AvailableSelections.Any())
                {
                    //skip last node if available selections is empty
                    this.entitySelection.Root.Advance();
                }
            }

            this.ClearDrag();
        }

        /// <summary>
        /// Sticky drag: the card follows the cursor with no button held until any press starts.
        /// Code elsewhere can end it early by clearing DraggedCard. A new primary press continues
        /// as a held drag with the velocity built up so far, and any other press cancels the
        /// selection.
        /// </summary>
        private IEnumerator DragEntity(EntityComponent entity)
        {
            var lastPosition = Vector3.zero;
            var lastCursorPos = this.cursorWorldPos;

            this.clickAndDrag.DraggedCard = entity;
            this.OnStartedDraggingEntityToPlay.Invoke(entity);

            while (!this.input.AnyPressStarted)
            {
                this.clickAndDrag.AboveMoat = this.aboveMoat;

                // calculate velocity
                lastPosition = this.calculateVelocity(lastPosition, ref lastCursorPos);

                if (this.clickAndDrag.DraggedCard == null)
                {
                    this.ClearDrag();
                    yield break;
                }
                yield return null;
            }

            this.OnStoppedDraggingEntityToPlay.Invoke(entity);

            if (this.input.Presses.First().IsPrimaryPress())
            {
                var press = this.input.Presses.First();

                this.startNewState(this.DragEntity(press, entity, lastPosition));
            }
            else
            {
                this.cancelToStart();
                this.ClearDrag();
            }
        }

        /// <summary>
        /// Returns the direction of the last frame's world displacement, with a length eased from
        /// the previous length toward the new one. From 0.5 toward 1.1 with deltaTime 0.016 and
        /// averaging 10, t is 0.16, giving 0.596 units per frame. A frame with no movement
        /// normalizes to zero and resets the velocity.
        /// </summary>
        private Vector3 calculateVelocity(Vector3 currentVelocity, ref Vector3 lastPosition)
        {
            var deltaPos = this.cursorWorldPos - lastPosition;
            lastPosition = this.cursorWorldPos;
            var raw = deltaPos.normalized * Mathf.Lerp(
                          currentVelocity.magnitude,
                          deltaPos.magnitude,
                          Time.deltaTime * this.VelocityAveraging);
            return raw;
        }

        /// <summary>
        /// ReconcilePlay runs before the entity is selected and the offer advances, then the
        /// entity's parent picks the hand or board path.
        /// </summary>
        private void StartDragEntity(Press press, EntityComponent entity, Vector3 startingVelocity)
        {
            this.playPredictor.ReconcilePlay(entity, false);

            this.selectEntityAndAdvance(entity);

            if (EntityUtil.IsHand(entity.Parent) || EntityUtil.IsDeck(entity.Parent))
            {
                this.StartDragHandEntity(press, entity, startingVelocity);
            }
            else
            {
                this.StartDragNonHandEntity(press, entity, startingVelocity);
            }
        }

        /// <summary>
        /// One draggable action is chosen and the drag begins, while several open the action
        /// dialog. With no action node but an entity choice still active, the drag continues
        /// against that choice. With neither, the offer is cancelled, which is different from
        /// cancelToStart, and the drag is cleared.
        /// </summary>
        private void StartDragNonHandEntity(Press press, EntityComponent entity, Vector3 startingVelocity)
        {
            var dragableActions = DragableActions(this.abilitySelection, entity).ToList();
            if (dragableActions.Any())
            {
                if (dragableActions.Count == 1)
                {
                    this.abilitySelection.Select(dragableActions.Single().ActionID);
                    this.abilitySelection.Root.Advance();
                    this.startNewState(this.DragEntity(press, entity, startingVelocity));
                }
                else
                {
                    this.ambigousActionSelection();
                }
            }
            else if (this.entitySelection != null)
            {
                this.startNewState(this.DragEntity(press, entity, startingVelocity));
            }
            else
            {
                this.selection.CurrentOffer.Cancel();
                this.ClearDrag();
            }
        }

        /// <summary>
        /// Any ability count other than one, zero included, ends the drag and throws. Advancing
        /// happens only when the next node picks entities, so an ability that needs no target stays
        /// on its node while the drag runs.
        /// </summary>
        private void StartDragHandEntity(Press press, EntityComponent entity, Vector3 startingVelocity)
        {
            if (this.abilitySelection != null)
            {
                if (this.abilitySelection.AvailableAbilities.Count() == 1)
                {
                    this.abilitySelection.Select(this.abilitySelection.AvailableAbilities.First().ActionID);
                    if (this.abilitySelection.NodeToAdvanceTo() is IEntityListSelection)
                    {
                        this.abilitySelection.Root.Advance();
                    }

                    this.startNewState(this.DragEntity(press, entity, startingVelocity));
                }
                else
                {
                    this.ClearDrag();
                    throw new Exception("An entity in the hand had two abilities");
                }
            }
            else
            {
                this.selection.CurrentOffer.Cancel();
                this.ClearDrag();
            }
        }

        /// <summary>
        /// The loop ends on release or when the number of presses changes. Because of that, the
        /// check below leads to EndDrag exactly when the press was released, and cancels when
        /// another press arrived or left first.
        /// </summary>
        private IEnumerator DragEntity(Press press, EntityComponent entity, Vector3 startingVelocity)
        {
            var lastPosition = startingVelocity;
            var lastCursorPos = this.cursorWorldPos;

            this.clickAndDrag.DraggedCard = entity;
            this.clickAndDrag.DragPress = press;
            this.OnStartedDraggingEntityToPlay.Invoke(entity);
            // A press count different from this one later means a second button or touch joined or
            // left during the drag.
            var startPressCount = this.input.Presses.Count;

            while (!press.Up.HasValue && this.input.Presses.Count == startPressCount)
            {
                // no release and no change
                this.clickAndDrag.AboveMoat = this.aboveMoat;

                lastPosition = this.calculateVelocity(lastPosition, ref lastCursorPos);

                yield return null;
            }

            if ((press.IsPrimaryPress() && this.input.Presses.Count == startPressCount) || press.Up.HasValue)
            {
                var endDrag = this.EndDrag(entity, press, lastPosition);
                while (endDrag.MoveNext())
                {
                    yield return endDrag.Current;
                }
            }
            else
            {
                this.cancelToStart();
                this.ClearDrag();
            }

            this.OnStoppedDraggingEntityToPlay.Invoke(entity);
        }

        /// <summary>
        /// Selecting the entity may move the choice to an action node, which is then filled
        /// automatically when it has a single ability.
        /// </summary>
        private void selectAsMuchAsAble(EntityComponent entity)
        {
            this.selectEntityAndAdvance(entity);
            this.selectAbilityAndAdvance();
        }

        /// <summary>
        /// Advances the offer only when the auto-selected ability leads to an entity list, and
        /// returns whether it advanced.
        /// </summary>
        private bool selectAbilityAndAdvance()
        {
            var advanced = false;
            if (AutoSelectAbility(this.selection.CurrentChoice))
            {
                if (this.selection.CurrentChoice.MayAdvance && this.selection.CurrentChoice.NodeToAdvanceTo() is IEntityListSelection
                    )
                {
                    this.selection.CurrentOffer.Advance();
                    advanced = true;
                }
            }

            return advanced;
        }

        /// <summary>
        /// Selects only entities still offered, and advances the offer whenever the choice then
        /// allows it. The return value reports the advance, not the selection.
        /// </summary>
        private bool selectEntityAndAdvance(EntityComponent entity)
        {
            var advanced = false;
            if (this.entitySelection != null && this.entitySelection.AvailableSelections.Contains(entity.EntityID))
            {
                this.entitySelection.Select(entity.EntityID);
                if (this.selection.CurrentChoice.MayAdvance)
                {
                    this.selection.CurrentOffer.Advance();
                    advanced = true;
                }
            }

            return advanced;
        }

        /// <summary>
        /// Resolves a release. Drop targets are gathered from available entities only, not from
        /// earlier selections. An approved single target under an attack advances and waits for the
        /// follow-up offer. When all slots are filled, the play is advanced and predicted. Other
        /// cases fall through to the checks after this block.
        /// </summary>
        private IEnumerator EndDrag(EntityComponent entity, Press press, Vector3 velocity)
        {
            var entitiesFromHit = this.getEntitiesFromHit(press.Up.Value.Hit).ToList();

            // Gather entities allowed to be targets.
            var selectableEntities = new List<EntityID>();
            foreach (var e in entitiesFromHit)
            {
                GetSelectableEntities(selectableEntities, e, this.selection.CurrentChoice);
            }

            if (this.entitySelection != null && entitiesFromHit.Count > 0)
            {
                // for manuevers that get onto the board
                if (!selectableEntities.Any())
                {
                    // Nothing under the drop accepts the card, so the first hit entity shows
                    // feedback. Execution then continues to the checks below.
                    new ShowFailFeedbackForDraggedEntityCommand(entitiesFromHit.First(), 2f).Execute();
                }
                else if (selectableEntities.Count > 1)
                {
                    this.displayReveal(selectableEntities);
                    yield break;
                }
                else
                {
                    // single card
                    var request = new SelectRequest(selectableEntities.Single());
                    var trySelect = this.TrySelect(request);
                    while (trySelect.MoveNext())
                    {
                        yield return trySelect.Current;
                    }

                    if (request.Allowed)
                    {
                        if (this.selection.CurrentChoice.Parent is IActionSelection choice)
                        {
                            var actionSelect = choice;
                            if (actionSelect.SelectedAbility == SelectionConstants.AttackAbility)
                            {
                                // for attack
                                this.selection.CurrentOffer.Advance();
                                this.startNewState(this.WaitForAutoAttack());
                                yield break;
                            }

                            // Every slot of the entity node is filled, so the offer can be
                            // submitted and the card's landing predicted.
                            if (this.entitySelection != null
                                    && this.entitySelection.MaxToSelect == this.entitySelection.PreviousSelections.Count())
                            {
                                // for pass actions
                                this.selection.CurrentOffer.Advance();
                                this.predictPlay(velocity);
                                this.ClearDrag();
                                yield break;
                            }
                        }
                    }
                    else
                    {
                        this.cancelToStart();
                        this.ClearDrag();
                        yield break;
                    }
                }
            }

            // Above the moat with nothing left to pick, the offer advances and the dragged card's
            // play is predicted.
            if (this.selection.CurrentChoice != null && this.selection.CurrentChoice.MayAdvance && this.aboveMoat
                    && (this.entitySelection == null
                        || this.entitySelection.PreviousSelections.Count() == this.entitySelection.MaxToSelect))
            {
                // for reveal play to discard
                this.selection.CurrentOffer.Advance();
                this.predictPlay(velocity);
            }
            else if (this.entitySelection != null && this.entitySelection.MaxToSelect > 1 && this.aboveMoat)
            {
                // for all reveal selctions mid selection
            }
            else
            {
                if (selectableEntities.Any())
                {
                    this.SelectEntityFromAvailableSelections(this.entitySelection, selectableEntities);
                }

                // With fewer than two matches the selection is cancelled back to its start. With
                // two or more, the reveal dialog opened above stays up.
                if (selectableEntities.Count < 2)
                {
                    this.cancelToStart();
                }
            }

            this.ClearDrag();
        }

        /// <summary>
        /// Waits for the offer that follows an attack target, gives it one more frame, and submits
        /// it when it offers no entities.
        /// </summary>
        private IEnumerator WaitForAutoAttack()
        {
            while (this.selection.CurrentOffer == null)
            {
                yield return null;
            }

            yield return null;

            if (!this.entitySelection.AvailableSelections.Any())
            {
                this.selection.CurrentOffer.Advance();
            }

            this.ClearDrag();
        }

        /// <summary>
        /// Clears the shared drag state and returns to Idle. Most handlers end here, which keeps
        /// Update's watchdog from firing.
        /// </summary>
        private void ClearDrag()
        {
            this.clickAndDrag.DraggedCard = null;
            this.clickAndDrag.DragPress = null;
            if (!this.idle)
            {
                this.startNewIdle();
            }
        }

        /// <summary>
        /// Does nothing without an offer. Otherwise it rewinds the offer and signals a
        /// CancelClickTrigger, executing it without waiting.
        /// </summary>
        private void cancelToStart()
        {
            if (this.selection.CurrentOffer != null)
            {
                this.selection.CurrentOffer.CancelToStart();
                CancelClickTrigger clickedOutsideSelection = new CancelClickTrigger();
                Finder.FindOrThrow<ClientEventResponder>().SignalTrigger(clickedOutsideSelection).Execute();
            }
        }

        /// <summary>
        /// Gets the entities from hit through a subscription provider
        /// </summary>
        private IEnumerable<EntityComponent> getEntitiesFromHit(InputHit? hit)
        {
            var entities = Enumerable.Empty<EntityComponent>();
            var provider = hit.GetProviderFromHit();
            if (provider != null && provider.GetComponent<IgnoreClicks>() == null)
            {
                if (provider.GetComponent<IMultiSelect>() is IMultiSelect multiSelect)
                {
                    entities = multiSelect.Selections;
                }
                else
                {
                    if (provider.Data != null && provider.Data.Has<EntityComponent>())
                    {
                        entities = Enumerable.Repeat(provider.Data.GetOne<EntityComponent>(), 1);
                    }
                }
            }

            return entities;
        }

        /// <summary>
        /// Applies only after the offer has ended and when the dragged card came from hand or deck.
        /// Callers run it before ClearDrag, because ClearDrag nulls DraggedCard.
        /// </summary>
        private void predictPlay(Vector3 velocity)
        {
            if (this.selection.CurrentOffer == null && this.clickAndDrag.DraggedCard is EntityComponent component
                    && (EntityUtil.IsHand(component.Parent) || EntityUtil.IsDeck(component.Parent)))
            {
                this.playPredictor.PredictPlay(this.clickAndDrag.DraggedCard, velocity);
            }
        }

        /// <summary>
        /// Fills an action node that cannot advance yet and has exactly one ability. Nodes with no
        /// ability, or with several, are left alone.
        /// </summary>
        public static bool AutoSelectAbility(ISelectionNode choice)
        {
            var selected = false;
            if (choice is IActionSelection actionChoice && !actionChoice.MayAdvance)
            {
                if (actionChoice.AvailableAbilities.Count() == 1)
                {
                    actionChoice.Select(actionChoice.AvailableAbilities.First().ActionID);
                    selected = true;
                }
            }

            return selected;
        }

        /// <summary>
        /// Two independent attempts. An attack with one available target selects it and advances
        /// the root. Then, if the current choice is a MultipleTargetInformationNode, a lone player
        /// option is selected and the offer advances. The second attempt reads the choice after any
        /// advance made by the first.
        /// </summary>
        private bool autoSelectPlayer()
        {
            var selected = false;
            if (this.selection.CurrentChoice.Parent is IActionSelection actions
                    && actions.SelectedAbility == SelectionConstants.AttackAbility
                    && this.entitySelection.AvailableSelections.Count() == 1)
            {
                // auto attack player
                var entity = this.entitySelection.AvailableSelections.First();
                this.entitySelection.Select(entity);
                actions.Root.Advance();
                selected = true;
            }

            if (this.selection.CurrentChoice is MultipleTargetInformationNode node && this.selectIfPlayer(node))
            {
                this.selection.CurrentOffer.Advance();
                selected = true;
            }

            return selected;
        }

        /// <summary>
        /// Selects only when the choice offers exactly one entity and that entity is a player in
        /// the selection timeline.
        /// </summary>
        private bool selectIfPlayer(IEntityListSelection choice)
        {
            var selected = false;
            if (choice != null && choice.AvailableSelections.Count() == 1)
            {
                // select target if a player and only 1
                var selectedEntity = choice.AvailableSelections.First();
                if (EntityUtil.IsPlayer(this.matchQueues.GetSelectionTimeline().Entities[selectedEntity]))
                {
                    choice.Select(selectedEntity);
                    selected = true;
                }
            }

            return selected;
        }

        /// <summary>
        /// Returns true for one match, which is selected, and for several, which are revealed. It
        /// returns false only for an empty list, and it does not check availability.
        /// </summary>
        private bool SelectEntityFromAvailableSelections(
            IEntityListSelection currentSelection,
            IList<EntityID> selectableEntities)
        {
            var selectable = true;
            if (selectableEntities.Count == 1)
            {
                currentSelection.Select(selectableEntities.First());
            }
            else if (selectableEntities.Count > 1)
            {
                // Reveal selected reveal card(s)
                this.displayReveal(selectableEntities);
            }
            else
            {
                selectable = false;
            }

            return selectable;
        }

        /// <summary>
        /// Ends the drag first, then opens the dialog with the card entities among the IDs.
        /// Non-card entities are dropped, and the query is lazy, so it is evaluated when the dialog
        /// enumerates it.
        /// </summary>
        private void displayReveal(IEnumerable<EntityID> selectableEntityIDs)
        {
            this.ClearDrag();
            var selectableEntities =
                selectableEntityIDs.Select(x => this.matchQueues.GetSelectionTimeline().Entities[x]);
            var selectableCards = selectableEntities.Where(x => EntityUtil.IsCard(x));
            var selectablePhoenixCards = selectableCards.Select(x => new PhoenixCard(x));
            this.RevealDialogCreator.OpenRevealDialog(selectablePhoenixCards, true);
        }

        public static void GetUnselectableEntities(
            IList<EntityID> selectableEntities,
            IEnumerable<EntityComponent> entities,
            ISelectionNode choice)
        {
            foreach (var e in entities)
            {
                GetUnselectableEntities(selectableEntities, e, choice);
            }
        }

        /// <summary>
        /// Collects entities already chosen by the current entity-list node. It adds nothing when
        /// the choice is not an entity list or the entity is null.
        /// </summary>
        public static void GetUnselectableEntities(
            IList<EntityID> selectableEntities,
            EntityComponent entity,
            ISelectionNode choice)
        {
            if (choice is IEntityListSelection currentChoice && entity != null)
            {
                if (currentChoice.PreviousSelections.Contains(entity.EntityID))
                {
                    selectableEntities.Add(entity.EntityID);
                }

                // only select a child if the parent is not selectable
                SelectionUtil.GetChildIntersection(
                    selectableEntities,
                    entity,
                    currentChoice.GetAllPriorSelections());
            }
        }

        public static void GetSelectableEntities(
            IList<EntityID> selectableEntities,
            IEnumerable<EntityComponent> entities,
            ISelectionNode choice)
        {
            foreach (var e in entities)
            {
                GetSelectableEntities(selectableEntities, e, choice);
            }
        }

        /// <summary>
        /// Adds the entity when it is offered. It also adds offered stack effects that target it,
        /// and for a player, offered targetless stack entries that player controls. Both stack
        /// queries go through the static buffers, which are cleared after each pass.
        /// </summary>
        public static void GetSelectableEntities(
            IList<EntityID> selectableEntities,
            EntityComponent entity,
            ISelectionNode choice)
        {
            var selectionTimeline = MatchQueues.Find().GetSelectionTimeline();
            if (choice is IEntityListSelection currentChoice && entity != null)
            {
                if (currentChoice.AvailableSelections.Contains(entity.EntityID))
                {
                    selectableEntities.Add(entity.EntityID);
                }

                // here is where we add effects that are choosing our drop:
                selectionTimeline.StackEffects.GetTargetingEntitiesRecursive(entity.EntityID, targetingEffects);
                foreach (var targetingEffect in targetingEffects)
                {
                    if (currentChoice.AvailableSelections.Contains(targetingEffect)
                            && EntityUtil.IsStack(selectionTimeline.Entities[targetingEffect].Parent))
                    {
                        selectableEntities.Add(targetingEffect);
                    }
                }

                targetingEffects.Clear();

                // here is where we add effects that are targetless effects(our player's)
                if (EntityUtil.IsPlayer(entity))
                {
                    selectionTimeline.StackEffects.GetTargetlessStackEntries(targetlessEntities);
                    foreach (var targetlessEntity in targetlessEntities)
                    {
                        if (currentChoice.AvailableSelections.Contains(targetlessEntity)
                                && selectionTimeline.Entities[targetlessEntity].GetOne<EntityInPlayData>().ControllingPlayer
                                        == entity.EntityID)
                        {
                            selectableEntities.Add(targetlessEntity);
                        }
                    }

                    targetlessEntities.Clear();
                }

                // only select a child if the parent is not selectable
                SelectionUtil.GetChildIntersection(selectableEntities, entity, currentChoice.AvailableSelections);
            }
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void DebugLog(object message)
        {
            if (this.Logging)
            {
                Debug.Log(message);
            }
        }
    }
}
