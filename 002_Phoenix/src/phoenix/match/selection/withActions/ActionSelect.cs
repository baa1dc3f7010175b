/*
 * Shows and drives the ability-choice bubble for an action selection. Open stores the offered
 * selection, resolves the source entity from the parent choice's first prior selection, and
 * enables the animator flag and input context. The Select methods pick an action on the current
 * IActionSelection and advance the offer, sometimes auto-advancing or setting the dragged card.
 * updateCards, run through RenderRequester, closes the bubble when the choice changes and keeps it
 * over the source entity's screen position. start must have run first, since it finds the
 * Selection and MatchQueues the other methods use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.abilities;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.input.context;
using solnerex.core.ui.moz;
using phoenix.attributes;
using phoenix.match.clickanddrag;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.util;
using UnityEngine;

namespace phoenix.match.selection.withActions
{
    /// <summary>
    /// A component to display and manage HOWs.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public sealed class ActionSelect : RenderRequester
    {
        #region Constants
        const int layer = 144;
        override public int Layer { get { return layer; } }
        #endregion

        [SerializeField]
        string AbilitySelectParameter = "Open";

        EntityComponent abilitySource;
        Canvas canvas;
        ISelectionNode currentChoice;
        /// <summary>
        /// The offer given to Open; Cancel acts only while this is still the current choice, and
        /// close clears it.
        /// </summary>
        ISelectionNode ambigousChoice;
        MatchQueues matchQueues;
        Selection selection;
        int abilitySelectHash;

        protected override void start()
        {
            base.start();

            Finder.TryFind(out matchQueues);
            Finder.TryFind(out selection);
            abilitySelectHash = Animator.StringToHash(AbilitySelectParameter);
            
            this.canvas = GetComponentInParent<Canvas>();
            disableGroup();
        }

        /// <summary>
        /// Opens this instance of the ability bubble.
        /// </summary>
        /// <param name="offer">Ability selections.</param>
        public void Open(IActionSelection offer)
        {
            ambigousChoice = offer;
            // The source entity is the first prior selection of the current choice's parent; with
            // no parent it is null and no lookup is done. An ID missing from the animation
            // entities only logs an error.
            EntityID sourceEntityID = selection.CurrentChoice.Parent == null ? null : selection.CurrentChoice.Parent.GetAllPriorSelections().FirstOrDefault();
            if (sourceEntityID != null && !AnimationMatchData.Find().Entities.All.TryGetValue(sourceEntityID, out abilitySource))
            {
                Debug.LogError("Couldn't identify ability source:" + sourceEntityID);
            }
            currentChoice = selection.CurrentChoice;
            enableGroup();
        }

        void close()
        {
            ambigousChoice = null;
            disableGroup();
        }

        public void Cancel()
        {
            // If the choice has moved on since Open, nothing is cancelled; otherwise the root of
            // the choice captured at Open is cancelled to its start.
            if (ambigousChoice != null && ambigousChoice == selection.CurrentChoice)
            {
                currentChoice.Root.CancelToStart();
                close();
            }
        }

        public void SelectAttack()
        {
            var actionSelection = (IActionSelection)selection.CurrentChoice;

            if (actionSelection != null)
            {
                // The attacker is the single entity chosen in the parent entity-list selection;
                // Single throws unless there is exactly one.
                var attacker = matchQueues.GetSelectionTimeline().Entities[(actionSelection.Parent as IEntityListSelection).PreviousSelections.Single()];

                // The first attack action is chosen, whatever the number offered.
                actionSelection.Select(actionSelection.AttackActions().First().ActionID);
                selection.CurrentOffer.Advance();

                // For an attacker that is not a player, the next choice is also made automatically
                // when it is an entity list with exactly one option, e.g. one valid target is
                // selected and advanced without input.
                if (!attacker.IsPlayer())
                {
                    var targetSelection = selection.CurrentChoice as IEntityListSelection;
                    if (targetSelection != null && targetSelection.AvailableSelections.Count() == 1)
                    {
                        targetSelection.Select(targetSelection.AvailableSelections.Single());
                        selection.CurrentOffer.Advance();
                    }
                }
            }
            else
            {
                Debug.LogWarning("Tried to select an attack when there was not one to select.");
            }
            disableGroup();
        }

        public void SelectKiller()
        {
            var actionSelection = selection.CurrentChoice as IActionSelection;

            if (actionSelection != null)
            {
                // After advancing, the first prior selection of the new current choice becomes the
                // dragged card.
                actionSelection.Select(SelectionConstants.KillerAbility);
                selection.CurrentOffer.Advance();
                setDragTarget(selection.CurrentChoice.GetAllPriorSelections().FirstOrDefault());
            }
        }

        /// <summary>
        /// Selects the ability the player has chosen.
        /// </summary>
        public void SelectAbility()
        {
            var actionSelection = selection.CurrentChoice as IActionSelection;

            if (actionSelection != null)
            {
                List<SelectableAction> abilities = actionSelection.ActivatedAbilities(false).ToList();
                // With one activated ability it is chosen directly; the drag target is set before
                // Select, and only when targeting abilities exist and the ability's next node is
                // not a reveal.
                if (abilities.Count == 1)
                {
                    if (actionSelection.TargetingActivatedAbilities(false).Any() && !actionSelection.PeekNode(abilities.First().ActionID).IsReveal())
                    {
                        setDragTarget(selection.CurrentChoice.GetAllPriorSelections().FirstOrDefault());
                    }
                    actionSelection.Select(abilities.Single().ActionID);

                    selection.CurrentOffer.Advance();

                    // nothing else to do; ability selected
                }
                else
                {
                    // With several abilities, each one's source entity is read from player 1's
                    // RelicAbilitySources map by ActionID, so relicAbilitySources[i] lines up with
                    // abilities[i].
                    PhoenixEntities selectionEntities = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline().Entities;
                    List<EntityID> relicAbilitySources = abilities.Select((ability) => selectionEntities.Player1.Player.GetAttribute<Dictionary<AbilityID, EntityID>>(PhoenixAttributes.RelicAbilitySources).Value[ability.ActionID]).ToList();

                    RevealDialogInstantiator revealInstantiator = Finder.FindOrThrow<RevealDialogInstantiator>();
                    List<EntityComponent> revealedEntities = new List<EntityComponent>();
                    for (int i = 0; i < relicAbilitySources.Count; i++)
                    {
                        // The source entity's composition is cloned and given a SelectionRedirect
                        // holding the ability's ActionID, so each card in the reveal dialog
                        // carries the ability it stands for.
                        var newEntityComposition = selectionEntities[relicAbilitySources[i]].Composition.Clone();
                        newEntityComposition.Add(new SelectionRedirect(abilities[i].ActionID));
                        revealedEntities.Add(newEntityComposition.GetOne<EntityComponent>());
                    }
                    revealInstantiator.OpenRevealDialog(revealedEntities, true);

                    disableGroup();
                }
            }
            else
            {
                // Reached when the current choice is not an action selection.
                throw new InvalidOperationException();
            }

            disableGroup();
        }

        void setDragTarget(EntityID entity)
        {
            // The entity is looked up in AnimationMatchData, not the selection timeline;
            // FindOrThrow throws if either component cannot be found.
            Finder.FindOrThrow<ClickAndDrag>().DraggedCard = Finder.FindOrThrow<AnimationMatchData>().Entities[entity];
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // A changed choice is recorded and the bubble closed, so it never stays open for a
            // choice that has moved on.
            if (currentChoice != selection.CurrentChoice)
            {
                currentChoice = selection.CurrentChoice;
                close();
            }
            if (abilitySource != null)
            {
                var config = getConfig(cards, abilitySource);
                
                // The source's world position goes to screen space through the main camera, then
                // to a point on this canvas, with z set to zero.
                var trans = Camera.main.WorldToScreenPoint(config.Transform.position);
            
                var point = ((Vector2)trans).ScreenPointToCanvasPoint(this.canvas);
                transform.localPosition = new Vector3(point.x, point.y, 0);
            }
        }

        void enableGroup()
        {
            this.GetComponent<Animator>().SetBool(abilitySelectHash, true);
            this.GetComponent<CreateInputContext>().enabled = true;
        }

        void disableGroup()
        {
            this.GetComponent<Animator>().SetBool(abilitySelectHash, false);
            this.GetComponent<CreateInputContext>().enabled = false;
            // Clearing the source stops updateCards from repositioning the bubble until the next
            // Open.
            abilitySource = null;
        }
    }
}
