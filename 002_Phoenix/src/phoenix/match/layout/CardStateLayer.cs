/*
 * Keeps one animation object for each card in this area's CardArea, plus the
 * SubscriptionProvider's own entity, and passes each card's render transform through it. Each
 * updateCards call first destroys animation objects whose entities have left the match. It then
 * gathers the current entities and creates any missing animation objects. CombatRotationManager
 * and CardStateManager adjust these objects, and the animation object's transform replaces the
 * card's render transform. Objects for entities no longer gathered are destroyed, and the reused
 * lists are cleared for the next call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.match;

namespace phoenix.match.layout
{
    public sealed class CardStateLayer : RenderRequester
    {
        public GameObject AnimationPrefab;
        public float MovementTowardRotationSpeed;
        public float ReturnToInitialRotationSpeed;

        private CardStateManager cardStateManager;
		private CombatRotationManager combatRotationManager;
        /// <summary>
        /// Keyed by entity ID. Each value is the CardStateAnimationPosition on an AnimationPrefab
        /// instance parented under this object. It is destroyed whenever its entry is removed.
        /// </summary>
        private readonly Dictionary<EntityID, CardStateAnimationPosition> animationStatesByCard = new Dictionary<EntityID, CardStateAnimationPosition>();
        /// <summary>
        /// These scratch lists are kept as fields and reused across calls. Each one is cleared at
        /// the end of the method that fills it.
        /// </summary>
        private readonly List<EntityID> nonExistantEntities = new List<EntityID>();
        private readonly List<EntityID> toRemove = new List<EntityID>();
        private readonly List<DataComposition> entities = new List<DataComposition>();

        private AnimationMatchData match;
        private CardArea cardArea;
        private SubscriptionProvider entityObject;

        protected override void awake()
        {
            cardStateManager = new CardStateManager();
            combatRotationManager = new CombatRotationManager();
        }

        protected override void start()
        {
            Finder.TryFind(out match);
            cardArea = GetComponent<CardArea>();
            entityObject = GetComponent<SubscriptionProvider>();
        }

        /// <summary>
        /// Appends to the list without clearing it, so the caller must clear it between calls.
        /// Either source may be missing, in which case it adds nothing.
        /// </summary>
        private void getEntities(List<DataComposition> entities)
        {
            if (cardArea != null)
            {
                var cards = cardArea.Cards;
                for (var i = 0; i < cards.Count; i++)
                {
                    entities.Add(cards[i]);
                }
            }
            if (entityObject != null && entityObject.Data != null)
            {
                entities.Add(entityObject.Data);
            }
        }


        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // Removes animation objects and rotation state for IDs no longer in match.Entities
            // before any new objects are created.
            purgeNonExistantCards();

            getEntities(entities);

            foreach (var dataComposition in entities)
            {
                var cardEntity = dataComposition.GetOne<EntityComponent>();

                CardStateAnimationPosition positionObject;
                // The first time an entity appears, a prefab instance is created, subscribed to
                // the entity and parented here. The prefab must carry both
                // CardStateAnimationPosition and SubscriptionProvider.
                if (!(animationStatesByCard.TryGetValue(cardEntity.EntityID, out positionObject)))
                {
                    var go = GameObjectUtil.Instantiate(AnimationPrefab);
                    positionObject = go.GetComponent<CardStateAnimationPosition>();
                    animationStatesByCard.Add(cardEntity.EntityID, positionObject);
                    go.GetComponent<SubscriptionProvider>().Data = cardEntity;
                    go.transform.parent = gameObject.transform;
                }

                VisibilityConfiguration visConfig;
                // Only entities the renderer passed in are updated. A gathered entity without a
                // configuration keeps its animation object unchanged this frame.
                if (cards.TryGetValue(dataComposition, out visConfig))
                {
					// The speeds are copied on every call, so edits to these fields take effect on
					// the next frame.
					combatRotationManager.MovementTowardRotationSpeed = MovementTowardRotationSpeed;
					combatRotationManager.ReturnToInitialRotationSpeed = ReturnToInitialRotationSpeed;
                    combatRotationManager.UpdateState(cardEntity, visConfig, cards);
                    cardStateManager.UpdateState(cardEntity, positionObject);
			
					// The render transform, possibly rotated by the combat manager, is pushed onto
					// the animation object. That object's CurrentTransform is then read back as
					// the new render transform.
					visConfig.Transform.ApplyToTransform(positionObject.transform);
					visConfig.Transform = new GlobalTransform(positionObject.CurrentTransform);
				}
            }
            // Marks IDs that have left the match or were not gathered this frame. ContainsKey is
            // checked first, so the indexer only sees existing IDs.
            foreach (var entId in animationStatesByCard)
            {
                if (!match.Entities.All.ContainsKey(entId.Key)
                    || !entities.Contains(match.Entities[entId.Key]))
                {
                    toRemove.Add(entId.Key);
                }
            }
            // Removal runs in a separate pass because a Dictionary cannot be modified while it is
            // being enumerated.
            foreach (var entId in toRemove)
            {
                Destroy(animationStatesByCard[entId].gameObject);
                animationStatesByCard.Remove(entId);
				combatRotationManager.RemoveEntity(entId);
			}
            toRemove.Clear();
            entities.Clear();
        }

        private void purgeNonExistantCards()
        {
            foreach(var pair in animationStatesByCard)
            {
                if(!match.Entities.All.ContainsKey(pair.Key))
                {
                    nonExistantEntities.Add(pair.Key);
                }
            }
            foreach(var id in nonExistantEntities)
            {
                Destroy(animationStatesByCard[id].gameObject);
                animationStatesByCard.Remove(id);
				combatRotationManager.RemoveEntity(id);
			}
            nonExistantEntities.Clear();
        }

        public override int Layer
        {
            get
            {
                return 16;
            }
        }
    }
}
