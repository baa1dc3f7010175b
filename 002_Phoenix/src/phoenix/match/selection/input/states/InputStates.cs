/*
 * Drives the playmat's press, click and drag input as a chain of coroutine states, each a Command
 * whose execute() decides the next step by calling playmatInput.EnterNewState or AwaitNextPress. A
 * press on an entity usually reaches ProcessDrag, which selects the single candidate through
 * trySelect and then startDragEntity picks StartDragHandEntity or StartDragNonHandEntity by the
 * entity's zone. Those choose an ability and enter DragEntityWithPress, which tracks the cursor
 * each frame until release and hands the resulting velocity to EndDrag. Releases without a drag go
 * to ProcessInputUp or SendFailFeedback. The states share the Selection tree (CurrentOffer,
 * CurrentChoice) and the click-and-drag data held in inputData.
 */
namespace phoenix.match.selection.input.states {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using phoenix.data;
    using phoenix.eventTriggers;
    using phoenix.eventTriggers.clientTriggers;
    using phoenix.eventTriggers.commands;
    using phoenix.match.selection.commands;
    using phoenix.match.selection.preemptiveAttack;
    using phoenix.match.clickanddrag;
    using phoenix.util;

    using solnerex.core;
    using solnerex.core.archetypes;
    using solnerex.core.commands;
    using solnerex.core.eventTriggers.clientTriggers;
    using solnerex.core.ids;
    using solnerex.core.input;
    using solnerex.core.input.click;
    using solnerex.core.match;
    using solnerex.core.match.selection;
    using solnerex.core.subscriptions;

    using UnityEngine;

    /// <summary>
    /// Begins a drag in response to pressing on an entity.
    /// </summary>
    class DragEntityWithPress : InputState {
        /// <summary>
        /// The press that began the drag; its Up becoming set is what ends the per-frame loop
        /// below.
        /// </summary>
        private readonly Press press;
        private readonly EntityComponent entity;
        /// <summary>
        /// Seeds the velocity estimate; ProcessDrag passes zero.
        /// </summary>
        private readonly Vector3 startingVelocity;
        internal DragEntityWithPress(Press press, EntityComponent entity, Vector3 startingVelocity) {
            this.press = press;
            this.entity = entity;
            this.startingVelocity = startingVelocity;
        }

        /// <summary>
        /// Records the dragged entity, then runs one loop pass per frame, updating the above-moat
        /// flag and velocity until the press is released or a new press is recorded. A release
        /// moves to EndDrag, while an interrupting press cancels the selection.
        /// </summary>
        protected override IEnumerator execute() {

            Vector3 velocity = this.startingVelocity;
            // Passed by ref so CalculateVelocity can carry the previous cursor position from one
            // frame to the next.
            Vector3 lastPosition = this.inputData.CursorWorldPosition;
            // Stores the dragged entity and its press in the shared click-and-drag data for the
            // length of the drag.
            this.inputData.clickAndDrag.DraggedCard = this.entity;
            this.inputData.clickAndDrag.DragPress = this.press;

            Finder.FindOrThrow<TutorialPlayHinter>().OnStartedDraggingEntityToPlay(this.entity);

            // The press count is taken as a snapshot, so a second press recorded while this one is
            // still held changes the count and stops the loop.
            int presses = this.inputData.input.Presses.Count;
            while (this.press.Up == null && this.inputData.input.Presses.Count == presses) {
                this.inputData.clickAndDrag.AboveMoat = this.inputData.IsAboveMoat;
                velocity = this.inputData.CalculateVelocity(velocity, ref lastPosition);
                // Yielding null waits one frame before sampling the cursor again.
                yield return null;
            }

            // Reads as (primary and no new press) or released. The loop only exits on release or a
            // new press, so a release always ends the drag and a new press without a release takes
            // the cancel branch.
            if (press.IsPrimaryPress() && inputData.input.Presses.Count == presses || press.Up != null) {
                this.playmatInput.EnterNewState(new EndDrag(this.entity, this.press, velocity));
            } else {
                // An interrupted drag undoes the whole selection, returns to waiting and tells the
                // tutorial hinter the drag stopped.
                PlaymatSelections.CancelToStart();
                this.playmatInput.AwaitNextPress();
                Finder.FindOrThrow<TutorialPlayHinter>().OnStoppedDraggingEntityToPlay(this.entity);
            }
        }
    }

    /// <summary>
    /// Handles when the player releases a dragged entity.
    /// </summary>
    class EndDrag : InputState {
        private readonly EntityComponent entity;
        private readonly Press press;
        /// <summary>
        /// Final drag velocity, forwarded to PredictPlay when the drop commits the play.
        /// </summary>
        private readonly Vector3 velocity;

        internal EndDrag(EntityComponent entity, Press press, Vector3 velocity) {
            this.entity = entity;
            this.press = press;
            this.velocity = velocity;
        }

        /// <summary>
        /// Resolves the drop: gathers entities under the release point, collects the IDs the
        /// current choice would accept from them, and either selects one, shows a reveal, commits
        /// the play above the moat, or cancels. Requires press.Up to be set, since its Value is
        /// read directly.
        /// </summary>
        protected override IEnumerator execute() {
            List<EntityComponent> targetedEntities = this.getEntitiesFromHit(this.press.Up.Value.Hit).ToList();
            List<EntityID> selectable = new List<EntityID>();
            IEntityListSelection entitySelection = this.choiceAsEntityListSelection();

            // Each targeted entity adds its acceptable IDs to one shared list, so a multi-select
            // target can add several.
            foreach (var c in targetedEntities) {
                SelectableEntities.GetSelectableEntities(selectable, c, this.selection.CurrentChoice);
            }

            if (entitySelection != null && targetedEntities.Count > 0) {
                if (selectable.Any()) {
                    // Several candidates open a reveal for the player to choose from, unless the
                    // dragged entity is a discard entity; a single candidate, or any discard drag,
                    // selects the first ID.
                    if (selectable.Count > 1 && !this.entity.IsDiscard()) {
                        PlaymatSelections.displayReveal(selectable);
                        yield break;
                    } else {
                        SelectRequest request = new SelectRequest(selectable.First());
                        // The nested coroutine is stepped by hand so its yields pass through this
                        // state; request.Allowed only holds its final value once the loop
                        // finishes.
                        IEnumerator context = this.trySelect(request);
                        while (context.MoveNext()) {
                            yield return context.Current;
                        }

                        if (request.Allowed) {
                            if (this.selection.CurrentChoice.Parent is IActionSelection actionSelection) {
                                // An attack ability commits the offer right away and hands input
                                // to WaitForAutoAttack until the attack resolves.
                                if (actionSelection.SelectedAbility == SelectionConstants.AttackAbility) {
                                    this.selection.CurrentOffer.Advance();
                                    this.playmatInput.EnterNewState(new WaitForAutoAttack());
                                    yield break;
                                } else {
                                    // Re-read because the select just made may have moved
                                    // CurrentChoice to a different node.
                                    entitySelection = this.choiceAsEntityListSelection();
                                    // Advances when the list is full or nothing is left to pick;
                                    // e.g. MaxToSelect 1 with one previous selection advances and
                                    // predicts the play with the drag velocity.
                                    if (entitySelection != null && (entitySelection.MaxToSelect == entitySelection.PreviousSelections.Count || entitySelection.AvailableSelections.Count == 0)) {
                                        this.selection.CurrentOffer.Advance();
                                        PlaymatSelections.PredictPlay(velocity);
                                        this.playmatInput.AwaitNextPress();
                                        yield break;
                                    }
                                }
                            }
                        } else {
                            PlaymatSelections.CancelToStart();
                            this.playmatInput.AwaitNextPress();
                            yield break;
                        }
                    }
                } else if (targetedEntities.First().Introduced) {
                    CommandUtil.Execute(new ShowFailFeedbackForDraggedEntityCommand(targetedEntities.First(), 2));
                }
            }

            // Reached when the drop hit nothing, the choice is not an entity list, or a single
            // select did not finish the choice; the choice is re-read before deciding.
            entitySelection = this.choiceAsEntityListSelection();

            // Dropping above the moat commits when the choice may advance and any entity list is
            // full; e.g. MaxToSelect 1 with one previous selection advances.
            if (this.selection.CurrentChoice != null && this.selection.CurrentChoice.MayAdvance && this.inputData.IsAboveMoat && (entitySelection == null || entitySelection.PreviousSelections.Count() == entitySelection.MaxToSelect)) {
                this.selection.CurrentOffer.Advance();
                PlaymatSelections.PredictPlay(velocity);
            } else if (entitySelection == null || !(entitySelection.MaxToSelect > 1 && this.inputData.IsAboveMoat)) {
                if (entitySelection != null && selectable.Any()) {
                    PlaymatSelections.SelectEntityFromAvailableSelections(entitySelection, selectable);
                }
                // With fewer than two candidates the selection is reset to the start; with two or
                // more it is left as it stands.
                if (selectable.Count < 2) {
                    PlaymatSelections.CancelToStart();
                }
            }
            // Both fall-through outcomes end the tutorial drag hint and return to waiting for a
            // press.
            Finder.FindOrThrow<TutorialPlayHinter>().OnStoppedDraggingEntityToPlay(this.entity);
            this.playmatInput.AwaitNextPress();
        }
    }

    /// <summary>
    /// All input states must extend this.
    /// </summary>
    abstract class InputState : Command {
        /// <summary>
        /// Both are resolved once, at construction, so each state holds the PlaymatInput and
        /// Selection that existed when it was created.
        /// </summary>
        protected readonly PlaymatInput playmatInput;
        protected readonly Selection selection;

        internal InputState() {
            this.playmatInput = Finder.FindOrThrow<PlaymatInput>();
            this.selection = Finder.FindOrThrow<Selection>();
        }

        /// <summary>
        /// Read through playmatInput on every access rather than cached, so it reflects the current
        /// input data.
        /// </summary>
        protected PlaymatInputData inputData {
            get {
                return this.playmatInput.InputData;
            }
        }

        /// <summary>
        /// Returns an empty sequence when the hit has no provider or the provider carries
        /// IgnoreClicks; a multi-select provider yields all its selections, otherwise a provider
        /// whose data holds an EntityComponent yields that one entity.
        /// </summary>
        protected IEnumerable<EntityComponent> getEntitiesFromHit(InputHit? hit) {
            IEnumerable<EntityComponent> actors = Enumerable.Empty<EntityComponent>();
            SubscriptionProvider provider = hit.GetProviderFromHit();
            if (provider != null && provider.GetComponent<IgnoreClicks>() == null) {
                IMultiSelect multiSelect = provider.GetComponent<IMultiSelect>();
                if (multiSelect != null) {
                    actors = multiSelect.Selections;
                } else if (provider.Data != null && provider.Data.Has<EntityComponent>()) {
                    actors = Enumerable.Repeat(provider.Data.GetOne<EntityComponent>(), 1);
                }
            }
            return actors;
        }

        /// <summary>
        /// Builds the client trigger for a selection: a step-one trigger when the current choice is
        /// the offer root, otherwise a step-two trigger that also carries the archetype of the
        /// first prior selection. Archetype IDs stay null for entities without ArchIdData.
        /// </summary>
        protected ClientTrigger setUpRequest(SelectRequest request) {
            ClientTrigger trigger;
            ArchetypeID selectedEntityArchetypeId = null;
            if (this.inputData.match.Entities[request.Entity].Has<ArchIdData>()) {
                selectedEntityArchetypeId = this.inputData.match.Entities[request.Entity].GetOne<ArchIdData>().ArchetypeID;
            }
            if (this.selection.CurrentChoice == this.selection.CurrentOffer) {
                trigger = new SelectionStepOneTrigger(selectedEntityArchetypeId, request.Entity);
            } else {
                ArchetypeID priorSelectedEntityArchetypeId = null;
                // FirstOrDefault gives null when nothing was selected before, which leaves the
                // prior archetype null.
                EntityID priorEntityId = SelectionUtil.GetAllPriorSelections(this.selection.CurrentChoice).FirstOrDefault();
                if (priorEntityId != null && this.inputData.match.Entities[priorEntityId].Has<ArchIdData>()) {
                    priorSelectedEntityArchetypeId = this.inputData.match.Entities[priorEntityId].GetOne<ArchIdData>().ArchetypeID;
                }
                trigger = new PhoenixSelectionStepTwoTrigger(priorSelectedEntityArchetypeId, selectedEntityArchetypeId, request.Entity);
            }
            return trigger;
        }

        /// <summary>
        /// Tries to select the given entity. Approves the request if it 
        /// fulfills a current selection choice. 
        /// </summary>
        protected IEnumerator trySelect(SelectRequest request) {
            // Both guards reset input to waiting before throwing, so input is not left in this
            // state when the coroutine fails.
            if (!this.inputData.match.Entities.All.ContainsKey(request.Entity)) {
                PlaymatSelections.CancelToStart();
                this.playmatInput.AwaitNextPress();
                throw new InvalidOperationException("Tried to select an entity that does not exist.");
            } else if (this.selection.CurrentChoice == null) {
                PlaymatSelections.CancelToStart();
                this.playmatInput.AwaitNextPress();
                throw new InvalidOperationException("Tried to select an entity when we're not in a selection.");
            }
            // The trigger is fully signalled, with its yields forwarded, before approval, so
            // trigger.Denied holds its final value when approveRequest reads it.
            ClientTrigger trigger = setUpRequest(request);
            IEnumerator context = Finder.FindOrThrow<ClientEventResponder>()
                .SignalTrigger(trigger);
            while (context.MoveNext()) {
                yield return context.Current;
            }
            approveRequest(request, trigger);

        }

        /// <summary>
        /// Sets request.Allowed only when the current choice is an entity list and the trigger was
        /// not denied. Allowed is still set when the entity is not in AvailableSelections; it is
        /// then just not selected. An exception from Select is logged, input is reset, and Allowed
        /// stays false.
        /// </summary>
        private void approveRequest(SelectRequest request, ClientTrigger trigger) {
            try {
                IEntityListSelection entitySelection = this.choiceAsEntityListSelection();
                if (entitySelection != null && !trigger.Denied) {
                    if (entitySelection.AvailableSelections.Contains(request.Entity)) {
                        entitySelection.Select(request.Entity);
                    }
                    request.Allowed = true;
                }
            } catch (Exception e) {
                Debug.LogException(e);
                PlaymatSelections.CancelToStart();
                this.playmatInput.AwaitNextPress();
            }
        }

        /// <summary>
        /// Returns null when there is no current choice or it is another kind of node; callers
        /// branch on that null.
        /// </summary>
        internal IEntityListSelection choiceAsEntityListSelection() {
            return this.selection.CurrentChoice as IEntityListSelection;
        }

        internal IActionSelection choiceAsAbilitySelection() {
            return this.selection.CurrentChoice as IActionSelection;
        }
    }

    /// <summary>
    /// Responds to an entity being dragged. This is when the player has pressed the 
    /// mouse button over an object that they may drag. This results in a 
    /// either a click or a drag.
    /// </summary>
    class ProcessDrag : InputState {

        private Press press;
        private EntityComponent entity;
        /// <summary>
        /// Candidate IDs computed by the caller; only the case of exactly one candidate leads to a
        /// selection or drag.
        /// </summary>
        private IList<EntityID> selectable;

        internal ProcessDrag(Press press, EntityComponent entity, IList<EntityID> selectable) {
            // The entity is rejected up front because the attack checks and drag start dereference
            // it.
            if (entity == null) {
                throw new ArgumentNullException("entity");
            }
            this.press = press;
            this.entity = entity;
            this.selectable = selectable;
        }

        /// <summary>
        /// Waits for an offer, refuses forbidden attack drags with fail feedback, then with exactly
        /// one candidate selects it and picks the follow-up by the state of the choice. Zero or
        /// several candidates just return to waiting.
        /// </summary>
        protected override IEnumerator execute() {

            // Polls once per frame until a selection offer exists.
            while (this.selection.CurrentOffer == null) {
                yield return null;
            }

            IEntityListSelection entitySelection = this.choiceAsEntityListSelection();

            if (!this.allowAttackDrag(entitySelection, this.entity)) {
                CommandUtil.Execute(new ShowFailFeedbackForDraggedEntityCommand(this.entity, 2));
                this.playmatInput.AwaitNextPress();
                yield break;
            }

            if (selectable.Count == 1) {
                EntityComponent selectableEntity = this.inputData.match.Entities[selectable.First()];
                bool requestAllowed = false;
                SelectRequest request = new SelectRequest(selectableEntity.EntityID);
                IEnumerator context = this.trySelect(request);
                while (context.MoveNext()) {
                    yield return context.Current;
                }
                requestAllowed = request.Allowed;
                if (requestAllowed) {
                    entitySelection = this.choiceAsEntityListSelection();
                    // When the choice can advance to another node, the candidate just selected is
                    // unselected again, and startDragEntity then selects it through
                    // selectEntityAndAdvance and enters a drag state.
                    if (this.selection.CurrentChoice.MayAdvance && this.selection.CurrentChoice.NodeToAdvanceTo() != null) {
                        TryUnselectEntity unselectCommand = new TryUnselectEntity(selectableEntity.EntityID);
                        while (unselectCommand.MoveNext()) {
                            yield return unselectCommand.Current;
                        }
                        this.startDragEntity(this.press, selectableEntity, Vector2.zero);
                    } else if (entitySelection is MultipleSelectionWithTargetsNode && entitySelection.PreviousSelections.Contains(selectableEntity.EntityID)) {
                        TryUnselectEntity unselectCommand = new TryUnselectEntity(selectableEntity.EntityID);
                        while (unselectCommand.MoveNext()) {
                            yield return unselectCommand.Current;
                        }

                        this.playmatInput.EnterNewState(new ProcessDrag(this.press, selectableEntity, selectable));
                    } else {
                        // Otherwise an entity that is now among the previous selections is
                        // unselected before waiting for the next press.
                        if (entitySelection.PreviousSelections.Contains(selectableEntity.EntityID)) {
                            TryUnselectEntity unselectCommand = new TryUnselectEntity(selectableEntity.EntityID);
                            while (unselectCommand.MoveNext()) {
                                yield return unselectCommand.Current;
                            }
                        }
                        this.playmatInput.AwaitNextPress();
                    }
                } else {
                    playmatInput.AwaitNextPress();
                }
            } else {
                playmatInput.AwaitNextPress();
            }
        }

        /// <summary>
        /// The player entity may always be dragged; any other entity is refused when its next node
        /// holds only unit attacks or the choice is mid-attack. E.g. a unit whose peeked node
        /// offers only an attack returns false.
        /// </summary>
        protected bool allowAttackDrag(IEntityListSelection selectionNode, EntityComponent entity) {
            return entity.IsPlayer() || !(entityMayOnlyAttack(selectionNode, entity) || this.choiceIsMidAttackSelection(selectionNode));
        }

        /// <summary>
        /// Looks up the node this entity leads to via PeekNode; a node that is not an action
        /// selection counts as not attack-only.
        /// </summary>
        protected static bool entityMayOnlyAttack(IEntityListSelection selectionNode, EntityComponent entity) {
            IActionSelection node = selectionNode.PeekNode(entity.EntityID) as IActionSelection;
            return node != null && node.ContainsOnlyUnitAttacks();
        }

        /// <summary>
        /// True only for a multiple-selection-with-targets node while Player1's account is the
        /// active player.
        /// </summary>
        protected bool choiceIsMidAttackSelection(ISelectionNode node) {
            return node is MultipleSelectionWithTargetsNode && this.inputData.match.ActivePlayer == this.inputData.currentMatch.Player1AccountID;
        }

        /// <summary>
        /// Reconciles any predicted play for the entity without forcing its effect off, selects it
        /// and advances, then branches on the parent zone: hand or deck entities use
        /// StartDragHandEntity, all others StartDragNonHandEntity.
        /// </summary>
        protected void startDragEntity(Press press, EntityComponent entity, Vector3 startingVelocity) {
            var playPredictor = Finder.FindOrThrow<PlayPredictor>();
            playPredictor.ReconcilePlay(entity, forceRemoveEffect: false);
            PlaymatSelections.selectEntityAndAdvance(entity);

            if (entity.Parent.IsHand() || entity.Parent.IsDeck()) {
                this.playmatInput.EnterNewState(new StartDragHandEntity(press, entity, startingVelocity));
            } else {
                this.playmatInput.EnterNewState(new StartDragNonHandEntity(press, entity, startingVelocity));
            }
        }
    }

    /// <summary>
    /// Asks eventTriggers for approval to select an entity when the user releases input 
    /// over something clickable.
    /// </summary>
    class ProcessInputUp : InputState {

        private readonly EntityComponent entity;
        private readonly IList<EntityID> selectable;

        internal ProcessInputUp(EntityComponent entity, IList<EntityID> selectable) {
            this.entity = entity;
            this.selectable = selectable;
        }

        /// <summary>
        /// Checks the branches in order and the first match wins: reveal for several candidates,
        /// ignore with no entity list, toggle off a used pick, select into multi-pick or nested
        /// choices, hand to ClickOrStickyDrag, preemptive attack, and finally the full
        /// selection-trigger path.
        /// </summary>
        protected override IEnumerator execute() {

			IEntityListSelection entitySelection = this.choiceAsEntityListSelection ();
            if (this.selectable.Count > 1 && !this.entity.IsDiscard()) {
                PlaymatSelections.displayReveal(selectable);
            } else if (entitySelection == null) {
                Debug.LogWarning ("Ignoring press input up as entitySelection is null.");
                this.playmatInput.AwaitNextPress (false);
            } else if (!entitySelection.AvailableSelections.Contains (this.entity.EntityID) && entitySelection.PreviousSelections.Contains (this.entity.EntityID)) {
                TryUnselectEntity unselectCommand = new TryUnselectEntity(this.entity.EntityID);
                while (unselectCommand.MoveNext()) {
                    yield return unselectCommand.Current;
                }
                this.playmatInput.AwaitNextPress(false);
            } else if (entitySelection.MaxToSelect > 1 || entitySelection != this.selection.CurrentOffer) {
                TrySelectEntity selectCommand = new TrySelectEntity(this.entity.EntityID);
                while (selectCommand.MoveNext()) {
                    yield return selectCommand.Current;
                }

                if (selectCommand.Status().Succeeded) {
                    if (!this.choiceAsEntityListSelection().AvailableSelections.Any()) {
                        entitySelection.Root.Advance();
                    }
					this.playmatInput.AwaitNextPress();
                } else {
                    this.playmatInput.AwaitNextPress(false);
                }

            } else if (inputData.input.Cursor != null || Finder.FindOrThrow<RevealDialogInstantiator>().RevealedCards.Any((card) => card.EntityID == this.entity.EntityID) || this.entity.Parent.IsPlayer()) {
				// Single requires exactly one candidate ID; an empty or longer list throws here.
				EntityComponent entity = this.inputData.match.Entities[this.selectable.Single()];
                this.playmatInput.EnterNewState(new ClickOrStickyDrag(entity));
            } else {
                // A field entity whose peeked node offers exactly one ability, and that ability is
                // attack, starts a preemptive attack and goes straight back to awaiting a press.
                if (this.entity.Parent.IsField()) {
                    IActionSelection node = entitySelection.PeekNode(this.entity.EntityID) as IActionSelection;
                    if (node != null && node.AvailableAbilities.Count() == 1) {
                        if (node.AvailableAbilities.All(a => a.ActionID == SelectionConstants.AttackAbility)) {
                            CommandUtil.Execute(new PreemptiveAttack(this.entity.EntityID));
                            this.playmatInput.EnterNewState(new AwaitPress(waitForCurrentPressToEndFirst: false));
                            yield break;
                        }
                    }
                }

                // The selection trigger is run to completion first; a denial abandons the click
                // before anything is selected.
                FireSelectionTrigger selectionTriggerCommand = new FireSelectionTrigger(entity.EntityID);
                while (selectionTriggerCommand.MoveNext()) {
                    yield return selectionTriggerCommand.Current;
                }

                if (selectionTriggerCommand.SelectionTrigger.Denied) {
                    this.playmatInput.AwaitNextPress(false);
                    yield break;
                }


                // Selection may descend several nodes here, so both choice views are re-read
                // afterwards.
                PlaymatSelections.SelectAsMuchAsAble(this.entity);

                entitySelection = this.choiceAsEntityListSelection();

                IActionSelection abilitySelection = this.choiceAsAbilitySelection();
                IActionSelection parentAbilitySelection = this.selection.CurrentChoice != null ? this.selection.CurrentChoice.Parent as IActionSelection : null;
                // More than one ability asks the player to pick an action; a single advanceable
                // ability on an entity outside hand and deck commits at once.
                if (abilitySelection != null && abilitySelection.AvailableAbilities.Count() > 1) {
                    PlaymatSelections.ambigousActionSelection();
                } else if (abilitySelection != null && abilitySelection.MayAdvance && !this.entity.Parent.IsHand() && !entity.Parent.IsDeck()) {
                    this.selection.CurrentOffer.Advance();
                    this.playmatInput.AwaitNextPress();
                } else if (entitySelection != null && this.entity.Parent.IsField() && parentAbilitySelection != null && parentAbilitySelection.SelectedAbility != SelectionConstants.AttackAbility) {
                    if (!PromptUtil.IsReveal(entitySelection)) {
                        this.inputData.clickAndDrag.DraggedCard = entity;
                    }
                    this.playmatInput.AwaitNextPress(false);
                } else {
                    // Any other outcome auto-selects the player, then resets the selection to the
                    // start.
                    PlaymatSelections.autoSelectPlayer();
                    PlaymatSelections.CancelToStart();
                    this.playmatInput.AwaitNextPress();
                }
            }
        }
    }

    /// <summary>
    /// Responds to an input up over something that does not respond to the primary input button.
    /// </summary>
    class SendFailFeedback : InputState {

        private readonly EntityComponent entity;

        internal SendFailFeedback(EntityComponent entity) {
            this.entity = entity;
        }

        /// <summary>
        /// Signals the selection trigger for the entity as a command and shows fail feedback only
        /// if the trigger was not denied. The dragged or clicked feedback variant is chosen when
        /// this runs, by whether the current choice is below the offer root, not after the trigger
        /// resolves.
        /// </summary>
        protected override IEnumerator execute() {
            ClientTrigger clientTrigger = this.setUpRequest(new SelectRequest(this.entity.EntityID));
            CommandUtil.Execute(Finder.FindOrThrow<ClientEventResponder>().SignalTrigger(clientTrigger).AsCommand()
                .Then((_) => !clientTrigger.Denied, this.selection.CurrentChoice != this.selection.CurrentOffer ?
                    new ShowFailFeedbackForDraggedEntityCommand(this.entity, 2f).AsCommand() :
                    new ShowFailFeedbackForClickedEntityCommand(this.entity, 2f).AsCommand()));
            yield break;
        }
    }

    /// <summary>
    /// Responds to an entity being dragged out of the hand. The player started 
    /// dragging with the primary input button from the hand.
    /// </summary>
    class StartDragHandEntity : InputState {
        private readonly Press press;
        private readonly EntityComponent entity;
        private readonly Vector3 startingVelocity;
        internal StartDragHandEntity(Press press, EntityComponent entity, Vector3 startingVelocity) {
            this.press = press;
            this.entity = entity;
            this.startingVelocity = startingVelocity;
        }

        /// <summary>
        /// With exactly one available ability it is selected, the root advances when the next node
        /// is an entity list, and the drag begins. Any other count resets input and throws; with no
        /// ability choice the offer is cancelled.
        /// </summary>
        protected override IEnumerator execute() {

            IActionSelection node = this.choiceAsAbilitySelection();
            if (node != null) {
                if (node.AvailableAbilities.Count() == 1) {
                    node.Select(node.AvailableAbilities.First().ActionID);
                    if (node.NodeToAdvanceTo() is IEntityListSelection) {
                        node.Root.Advance();
                    }
                    this.playmatInput.EnterNewState(new DragEntityWithPress(this.press, this.entity, this.startingVelocity));
                } else {
                    this.playmatInput.AwaitNextPress();
                    throw new Exception("An entity in the hand had two abilities");
                }
            } else {
                this.selection.CurrentOffer.Cancel();
                this.playmatInput.AwaitNextPress();
            }
            yield break;
        }
    }

    /// <summary>
    /// Responds to an entity being dragged out of a zone after a press.
    /// </summary>
    class StartDragNonHandEntity : InputState {
        private readonly Press press;
        private readonly EntityComponent entity;

        private readonly Vector3 startingVelocity;
        internal StartDragNonHandEntity(Press press, EntityComponent entity, Vector3 startingVelocity) {
            this.press = press;
            this.entity = entity;
            this.startingVelocity = startingVelocity;
        }

        /// <summary>
        /// The player entity considers all targeting actions, other entities only non-attack ones.
        /// One action is selected, advanced and dragged; several prompt an action choice; with
        /// none, an entity-list choice drags directly and anything else cancels the offer.
        /// </summary>
        protected override IEnumerator execute() {

            IActionSelection abilitySelection = this.choiceAsAbilitySelection();
            IEntityListSelection entitySelection = this.choiceAsEntityListSelection();

            List<SelectableAction> selectableEntities = new List<SelectableAction>();
            // The type test here acts only as a null check, since the variable is already
            // IActionSelection.
            if (abilitySelection is IActionSelection) {
                selectableEntities = entity.IsPlayer()
                    ? (abilitySelection as IActionSelection).TargetingActions().ToList()
                    : (abilitySelection as IActionSelection).NonAttackTargetingActions().ToList();
            }

            if (selectableEntities.Any()) {
                if (selectableEntities.Count == 1) {
                    abilitySelection.Select(selectableEntities.Single().ActionID);
                    abilitySelection.Root.Advance();
                    this.playmatInput.EnterNewState(new DragEntityWithPress(this.press, this.entity, this.startingVelocity));
                } else {
                    PlaymatSelections.ambigousActionSelection();
                }
            } else if (entitySelection != null) {
                this.playmatInput.EnterNewState(new DragEntityWithPress(this.press, this.entity, this.startingVelocity));
            } else {
                this.selection.CurrentOffer.Cancel();
                this.playmatInput.AwaitNextPress();
            }

            yield break;
        }
    }

    /// <summary>
    /// Responds to an auto attack -- disables input until the attack resolves.
    /// </summary>
    class WaitForAutoAttack : InputState {
        public WaitForAutoAttack() {
        }
        /// <summary>
        /// Waits for an offer, then one further frame, then advances the offer if the entity list
        /// has nothing left to pick before returning to waiting for a press.
        /// </summary>
        protected override IEnumerator execute() {
            while (this.selection.CurrentOffer == null) {
                yield return null;
            }
            yield return null;
			IEntityListSelection entitySelection = this.choiceAsEntityListSelection ();
            if (!entitySelection.AvailableSelections.Any()) {
                this.selection.CurrentOffer.Advance();
            }
            this.playmatInput.AwaitNextPress();
        }
    }
}
