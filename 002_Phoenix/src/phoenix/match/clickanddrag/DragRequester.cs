/*
 * Moves the dragged card and draws the targeting arrow on each render update, using the dictionary
 * of card configurations passed to updateCards. The first case applies when a non-reveal
 * entity-list choice is active and the UI has a selected object. The arrow then links a card
 * chosen earlier in the selection to the entity under that object, and is tinted by what
 * SelectableEntities finds for that target. Otherwise, while a card is dragged, a hand or deck
 * card follows the pointer at a fixed depth in front of the camera, unless the predictor still
 * holds it. The arrow then runs from the card, or from a per-player spell source, to the pointer.
 * Snapping onto a moused-over target is eased by a lerp factor: setArrowSnapWorldPosition sets the
 * target and drawArrow advances the factor each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.match.delorean;
using phoenix.match.prediction;
using phoenix.match.prefabs;
using phoenix.match.selection;
using phoenix.match.selection.input;
using phoenix.match.selection.preemptiveAttack;
using phoenix.preferences;
using phoenix.projects.phoenix.data.UI;
using phoenix.renderer.configData;
using UnityEngine;
using UnityEngine.EventSystems;
using Vectrosity;

namespace phoenix.match.clickanddrag
{
	[RequireComponent(typeof(Camera))]
	public sealed class DragRequester : RenderRequester
	{
		/// <summary>
		/// Distance beyond the camera's near clip plane at which the dragged card and the arrow end
		/// are placed; updateCards writes it into the screen point's z before ScreenToWorldPoint.
		/// </summary>
		[SerializeField] 
		private float DragDepth=5f;

		/// <summary>
		/// Time for the arrow end to ease fully onto or off a snap target: drawArrow moves the
		/// factor by Time.deltaTime divided by this, so at 0.11 s and 60 fps it changes by about
		/// 0.15 per frame.
		/// </summary>
		[SerializeField] 
		private float arrowSnapDurationSecs = .11f;

		/// <summary>
		/// Added to a snap target's position when the target's parent is player 1's player entity;
		/// the P2 offset below is used for player 2's, as chosen in snapParentOffset.
		/// </summary>
		[SerializeField] 
		private Vector3 snapArrowAttachmentOffsetP1 = new Vector3(0, -1f, -4f);

		[SerializeField] 
		private Vector3 snapArrowAttachmentOffsetP2 = new Vector3(0, 1.75f, 3.25f);

        /// <summary>
        /// Arrow tints for the list-selection case: selectable when any selectable entity is found
        /// for the target, unselectable when only unselectable ones are, invalid when neither.
        /// </summary>
        [SerializeField] 
        private Color arrowSelectableColor = new Color(0.0f, 0.03f, 0.37f, 1f);

        [SerializeField] 
        private Color arrowUnselectableColor = new Color(0.37f, 0.37f, 0.37f, 1f);

        [SerializeField] 
        private Color arrowInvalidColor = new Color(0.37f, 0.0f, 0.0f, 1f);

		/// <summary>
		/// Handed to stringDrag in awake.
		/// </summary>
		[SerializeField] 
		private CruftyStringDrag.Settings DragSettings;

		/// <summary>
		/// Supplies the dragged card's rotation from pointer movement; StartDrag is called on the
		/// first frame of a drag.
		/// </summary>
		private CruftyStringDrag stringDrag = new CruftyStringDrag();

		/// <summary>
		/// Arrow start points for spells, picked in getArrowSource by the dragged card's
		/// controlling player.
		/// </summary>
		[SerializeField]
		private Transform P1SpellSource;

		[SerializeField]
		private Transform P2SpellSource;

		[SerializeField]
		private ArcArrowTemplate ArrowPrefab;

		[SerializeField]
		[Tooltip("The transform scale of the hand; used to properly scale up cards dragged to play from elsewhere to hand size.")]
		private Vector3 draggedCardScale = new Vector3(0.82f, 0.82f, 0.82f);

		private ClickAndDrag clickAndDrag;

		private Selection selection;

	    private phoenix.match.arrows.MatchArrow arrow;

		private MatchQueues matchQueues;

        private CursorController cursorController;

		private PlayPredictor predictor;

		/// <summary>
		/// Static, so the Vectrosity end cap is registered by the first instance to start and
		/// skipped by every later one.
		/// </summary>
		private static bool endCapSet;

		/// <summary>
		/// Reused lists filled by SelectableEntities and cleared right after use, so no new lists
		/// are made per frame.
		/// </summary>
		private readonly List<EntityID> selectableEntitiesScratch = new List<EntityID>();
		private readonly List<EntityID> unselectableEntitiesScratch = new List<EntityID>();

	    private AnimationMatchData matchData;

		/// <summary>
		/// End point drawn on the previous frame; the snap lerp starts from it, so the end glides
		/// over several frames instead of jumping.
		/// </summary>
		private Vector3 shownEndWorldPosition;

		/// <summary>
		/// Last snap target position; stays set after snapping stops until the lerp factor returns
		/// to zero, so the end can ease back off the target.
		/// </summary>
		private Vector3? lastArrowSnappingWorldPosition;

		/// <summary>
		/// Set by setArrowSnapWorldPosition and reset by clearArrowSnapWorldPosition; decides
		/// whether drawArrow raises or lowers the lerp factor.
		/// </summary>
		private bool currentlySnappingArrow;

		/// <summary>
		/// Kept between 0 and 1 by Clamp01; the weight of the snap position when easing the shown
		/// end point.
		/// </summary>
		private float arrowSnappingLerpFactor;

		public override int Layer
		{
			get
			{
				return 160;
			}
		}
		
		protected override void awake()
		{
			stringDrag.DragSettings = DragSettings;
		}

		protected override void start()
		{
			Finder.TryFind(out clickAndDrag);
			Finder.TryFind(out selection);
			Finder.TryFind(out matchQueues);
            Finder.TryFind(out cursorController);
			Finder.TryFind(out predictor);
		    Finder.TryFind(out matchData);

			// Registered under ArrowPrefab.name with the prefab's tail texture and arrow head.
			if (!DragRequester.endCapSet)
			{
				DragRequester.endCapSet = true;
				VectorLine.SetEndCap(ArrowPrefab.name, EndCap.Back, -1f, (Texture2D)ArrowPrefab.TailMaterial.mainTexture, ArrowPrefab.ArrowHead);
			}
		}

        /// <summary>
        /// Shows the cursor again, since drawArrow hides it while an arrow exists.
        /// </summary>
        protected override void onDestroy()
        {
            base.onDestroy();
            cursorController.ShowCursor(true);
        }


        /// <summary>
        /// Past the disabled check, every branch either draws the arrow or calls clearArrow, so an
        /// arrow from an earlier frame is disposed as soon as no branch needs it.
        /// </summary>
        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
			if (!this.enabled || !gameObject.activeInHierarchy) return;



			// Entity-list case: the choice is not the offer itself and a UI object is selected;
			// reveal prompts get no arrow.
			if (selection.CurrentChoice != selection.CurrentOffer && selection.CurrentChoice != null && EventSystem.current != null
					&& EventSystem.current.currentSelectedGameObject != null)
            {

                IEntityListSelection entityListSelection = null;

                if (selection.CurrentChoice is IEntityListSelection && !phoenix.match.selection.PromptUtil.IsReveal((IEntityListSelection) selection.CurrentChoice))
                {
                    //Selecting cards from "A list of cards"
                    //This includes card attacking cards.
                    for (var node = selection.CurrentChoice.Parent;  entityListSelection == null && node != null; node = node.Parent)
                    {
                        // Walks up from the choice's parent to the nearest entity-list ancestor;
                        // its first previous selection becomes the source card, and with no
                        // previous selections the arrow is cleared.
                        entityListSelection = node as IEntityListSelection;
                    }

                    EntityComponent sourceCard = null;
                    if (entityListSelection != null)
                    {
                        var selectedCardID = entityListSelection.PreviousSelections.FirstOrDefault();
                        if (selectedCardID != null)
                        {
                            sourceCard = matchData.Entities.All[selectedCardID];
                        }
                    }

                    EntityComponent targetCard = null;

                    if (EventSystem.current.currentSelectedGameObject != null)
                    {

                        // The target is the entity held by the SubscriptionProvider on or above
                        // the selected UI object.
                        var sub = EventSystem.current.currentSelectedGameObject.GetComponentInParent<SubscriptionProvider>();
                        if (sub != null && sub.Data != null)
                        {
                            sub.Data.TryGetOne(out targetCard);
                        }
                    }

                    if (sourceCard != null && targetCard != null)
                    {
                        var sourceConfig = getConfig(cards, sourceCard);
                        var targetConfig = getConfig(cards, targetCard);

                        var health = sourceCard.GetOne<EntityInPlayData>();
                        // The arrow is drawn if the source card is shown, or is in play and its
                        // parent is not the stack; otherwise it is cleared.
                        if (sourceConfig.Show || (health.InPlay && !EntityUtil.IsStack(sourceCard.Parent)))
                        {
                            // Snapping is set before drawArrow so this frame's draw already eases
                            // toward the target card.
                            snapArrow(targetConfig.Transform.position, targetCard);
							drawArrow(sourceConfig.Transform.position, targetConfig.Transform.position, sourceCard);
                            SelectableEntities.GetSelectableEntities(selectableEntitiesScratch, targetCard, selection.CurrentChoice);
                            SelectableEntities.GetUnselectableEntities(unselectableEntitiesScratch, targetCard, selection.CurrentChoice);

                            if (selectableEntitiesScratch.Any())
                            {
                                arrow.SetColor(arrowSelectableColor);
                            }
                            else if (unselectableEntitiesScratch.Any())
                            {
                                arrow.SetColor(arrowUnselectableColor);
                            }
                            else
                            {
                                arrow.SetColor(arrowInvalidColor);
                            }

                            selectableEntitiesScratch.Clear();
                            unselectableEntitiesScratch.Clear();
                        }
                        else
                        {
                            clearArrow();
                        }
                    }
                    else
                    {
                        clearArrow();
                    }
                
                }
                else
                {
                    clearArrow();
                }

			}
            else if (clickAndDrag.DraggedCard != null)
            {
				var start = (Vector3)clickAndDrag.DragPosition;

				// StartDrag runs only while stringDrag is not yet dragging, i.e. once per drag.
				if (!stringDrag.Dragging)
				{
					stringDrag.StartDrag(start);
				}

                var camera = GetComponent<Camera>();
				// ScreenToWorldPoint treats z as distance from the camera: near plane 0.3 and
				// DragDepth 5 put the point 5.3 units in front.
				start.z = camera.nearClipPlane + DragDepth;
				var end = camera.ScreenToWorldPoint(start);
				var config = (PhoenixConfiguration)getConfig(cards, clickAndDrag.DraggedCard);
				// While the predictor still holds this card, its transform is left alone and only
				// the arrow is drawn.
				if (!predictor.AwaitingReconciliation(clickAndDrag.DraggedCard))
				{
					// Only hand and deck cards are moved with the pointer; for other cards the
					// arrow starts at their own configured position, or at the spell source for
					// spells.
					if ((EntityUtil.IsHand(clickAndDrag.DraggedCard.Parent) || EntityUtil.IsDeck(clickAndDrag.DraggedCard.Parent)))
					{
						config.Transform.position = end;
						config.Transform.rotation = this.stringDrag.PositionToRotation(start, Time.deltaTime);
                        config.Transform.scale = draggedCardScale;
						config.ColliderDisabled = true;
						config.MOZConfig.Type = MOZType.None;

						var currentEntitySelection = this.selection.CurrentChoice as IEntityListSelection;

                        // A hand or deck card turns into an arrow, and is hidden, when an
                        // entity-list choice exists and the card is above the moat or the choice
                        // can target player 1's player entity or its children.
                        var arrowVisibleFromDeckOrHandPlay = currentEntitySelection != null && (clickAndDrag.AboveMoat || selectionTargetsIncludePlayer1AvatarElements(currentEntitySelection));

						config.Show = !arrowVisibleFromDeckOrHandPlay;

                        if (arrowVisibleFromDeckOrHandPlay)
                        {
                            // Snapping needs a moused-over target, the snap preference on, and the
                            // target not weakly hinted.
                            if (clickAndDrag.MousedOverTarget != null && shouldArrowSnapOnTarget(clickAndDrag.MousedOverTarget))
                            {
                                snapArrow(cards);
                            }
                            else
                            {
                                // Only stops snapping; the lerp factor then runs down inside
                                // drawArrow.
                                clearArrowSnapWorldPosition();
                            }

							drawArrow(getArrowSource(), end, clickAndDrag.DraggedCard);
                        }
						else
						{
							clearArrow();
                        }
                    }
                    else
                    {
                        if (clickAndDrag.MousedOverTarget != null && shouldArrowSnapOnTarget(clickAndDrag.MousedOverTarget))
                        {
                            snapArrow(cards);
                        }
                        else
                        {
                            clearArrowSnapWorldPosition();
                        }

					    // Spells aim from the player's spell source, other cards from their own
					    // position.
					    if (CardUtil.CardType(clickAndDrag.DraggedCard) == CardTypes.Spell)
					    {
						    drawArrow(getArrowSource(), end, clickAndDrag.DraggedCard);
					    }
					    else
					    {
						    drawArrow(config.Transform.position, end, clickAndDrag.DraggedCard);
					    }
					}
				}
                else
                {
                    if (clickAndDrag.MousedOverTarget != null && shouldArrowSnapOnTarget(clickAndDrag.MousedOverTarget))
                    {
                        snapArrow(cards);
                    }
                    else
                    {
                        clearArrowSnapWorldPosition();
                    }

				    if (CardUtil.CardType(clickAndDrag.DraggedCard) == CardTypes.Spell)
				    {
					    drawArrow(getArrowSource(), end, clickAndDrag.DraggedCard);
				    }
				    else
				    {
					    drawArrow(config.Transform.position, end, clickAndDrag.DraggedCard);
					}
				}
        }
			else
			{
                clearArrow();
			}
        }

		/// <summary>
		/// True if any available selection is player 1's player entity or a direct child of it; IDs
		/// not present in the selection timeline are skipped.
		/// </summary>
		private bool selectionTargetsIncludePlayer1AvatarElements(IEntityListSelection currentEntitySelection)
		{
			var entities = matchQueues.GetSelectionTimeline().Entities;
			if (currentEntitySelection != null)
			{
				for (int i = 0; i < currentEntitySelection.AvailableSelections.Count; i++)
				{
					EntityID availableSelection = currentEntitySelection.AvailableSelections[i];
					EntityComponent node;
					if (entities.All.TryGetValue(availableSelection, out node))
					{
						if (node == entities.Player1.Player || node.Parent == entities.Player1.Player)
							return true;
					};
				}
			}
			return false;
		}

        /// <summary>
        /// The moused-over target must have an entry in cards, as the indexer lookup supplies its
        /// position.
        /// </summary>
        private void snapArrow(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            var snapPosition = cards[clickAndDrag.MousedOverTarget].Transform.position;
            var snapOffset = snapParentOffset(clickAndDrag.MousedOverTarget);
            if (snapOffset.HasValue)
            {
                snapPosition += snapOffset.Value;
            }

            setArrowSnapWorldPosition(snapPosition);
        }

        private void snapArrow(Vector3 snapPosition, EntityComponent snapTarget)
        {
            var snapOffset = snapParentOffset(snapTarget);
            if (snapOffset.HasValue)
            {
                snapPosition += snapOffset.Value;
            }

            setArrowSnapWorldPosition(snapPosition);
        }

        /// <summary>
        /// Disposes the arrow and shows the cursor only when an arrow exists, but always stops
        /// snapping.
        /// </summary>
        private void clearArrow()
        {
            if (arrow != null)
            {
                cursorController.ShowCursor(true);
                arrow.Dispose();
                arrow = null;
            }
            clearArrowSnapWorldPosition();
        }

        /// <summary>
        /// Marks the entity's TargetingData as an arrow, creates the arrow and hides the cursor on
        /// first use, then eases the end point.
        /// </summary>
        private void drawArrow(Vector3 startWorldPosition, Vector3 endWorldPosition, EntityComponent entity)
        {
            TargetingData data;
            if (entity.TryGetOne(out data))
            {
                data.IsArrow = true;
            }

		    if (arrow == null)
		    {
			    arrow = phoenix.match.arrows.MatchArrow.Create(ArrowPrefab);
				cursorController.ShowCursor(false);
		    }

		    // Starting at 0 on a new target, one 1/60 s frame gives a factor near 0.15; because
		    // each frame lerps from the previous shown point, the end closes in faster than
		    // linearly.
		    if (currentlySnappingArrow)
			{
				if (arrowSnappingLerpFactor < 1f)
				{
					arrowSnappingLerpFactor = Mathf.Clamp01(arrowSnappingLerpFactor + Time.deltaTime / arrowSnapDurationSecs);
				}
			}
			else
			{
				if (arrowSnappingLerpFactor > 0f)
				{
					arrowSnappingLerpFactor = Mathf.Clamp01(arrowSnappingLerpFactor - Time.deltaTime / arrowSnapDurationSecs);
					// Once fully eased off, the snap position is forgotten so the end follows the
					// pointer directly.
					if (arrowSnappingLerpFactor <= 0f)
					{
						lastArrowSnappingWorldPosition = null;
					}
				}
			}

			if (lastArrowSnappingWorldPosition.HasValue)
			{
				shownEndWorldPosition = Vector3.Lerp(shownEndWorldPosition, lastArrowSnappingWorldPosition.Value, arrowSnappingLerpFactor);
			}
			else
			{
				shownEndWorldPosition = endWorldPosition;
			}

			arrow.SetEndpoints(startWorldPosition, shownEndWorldPosition);
        }

		/// <summary>
		/// A new target more than 0.1 units away (squared distance over 0.01) restarts the ease
		/// from 0; a target that barely moved keeps its current factor.
		/// </summary>
		private void setArrowSnapWorldPosition(Vector3 worldPosition)
		{
			if (lastArrowSnappingWorldPosition.HasValue)
			{
				if ((lastArrowSnappingWorldPosition.Value - worldPosition).sqrMagnitude > 0.01f)
				{
					arrowSnappingLerpFactor = 0f;
				}
			}
			lastArrowSnappingWorldPosition = worldPosition;
			currentlySnappingArrow = true;
		}

		private void clearArrowSnapWorldPosition()
		{
			currentlySnappingArrow = false;
		}

        /// <summary>
        /// Player 1's spell source when the card's controlling player is player 1's player entity
        /// in the selection timeline, otherwise player 2's.
        /// </summary>
        private Vector3 getArrowSource()
        {
            var timeline = matchQueues.GetSelectionTimeline();

            var cardID = clickAndDrag.DraggedCard.EntityID;
            var owningPlayerID = timeline.Entities.All[cardID].GetOne<EntityInPlayData>().ControllingPlayer;
            var source = owningPlayerID == timeline.Entities.Player1.Player.EntityID ? P1SpellSource.position : P2SpellSource.position;
            return source;
        }

        private bool shouldArrowSnapOnTarget(EntityComponent snapTarget)
        {
            bool arrowSnapEnabled = Prefs.Instance.ShouldTargetingArrowSnap;

            return arrowSnapEnabled && !isWeakHintedTarget(snapTarget);
        }

        /// <summary>
        /// Offset only when the target's parent is the player entity of player 1 or player 2 in
        /// matchData; otherwise null, and the arrow snaps to the target's own position.
        /// </summary>
        private Vector3? snapParentOffset(EntityComponent snapTarget)
        {
            // Determine arrow offset based on player
            if (EntityUtil.IsPlayer(snapTarget.Parent))
            {
                if (snapTarget.Parent == matchData.Entities.Player1.Player)
                {
                    return snapArrowAttachmentOffsetP1;
                }
                else if (snapTarget.Parent == matchData.Entities.Player2.Player)
                {
                    return snapArrowAttachmentOffsetP2;
                }
            }
            return null;
        }

        /// <summary>
        /// Weak hints get no snap; a choice that is not a hinted selection never counts as weak.
        /// </summary>
        private bool isWeakHintedTarget(EntityComponent targetedEntity)
		{
			var hintedSelection = this.selection.CurrentChoice as IHintedEntitySelection;
			if (hintedSelection != null)
			{
				return hintedSelection.HintStrength(targetedEntity.EntityID) == TargetStrength.WEAK_HINT;
			}
			return false;
		}
    }
}
