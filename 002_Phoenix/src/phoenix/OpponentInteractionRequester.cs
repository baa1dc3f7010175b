/*
 * Marks the entity the opponent last interacted with as opponent-interacting in the render
 * configuration, on render layer 136. Session messages set or clear the remembered entity. Each
 * updateCards pass sets OpponentInteracting on that entity's PhoenixMatchConfiguration when the
 * animation match data is initialized and, with suppression enabled, the match command queue is
 * not active. Whenever rendering is held back the remembered entity is dropped, so a new
 * interaction message is needed before it shows again. The listener added in start is removed in
 * onDestroy.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.match;
using solnerex.core.match.interaction.messages.incoming;
using solnerex.core.session;
using phoenix.match;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix
{
    public sealed class OpponentInteractionRequester : RenderRequester
    {
        public override int Layer { get { return 136; } }

        [SerializeField]
        bool suppressDuringAnimationTimelineActivity = true;

        SessionProvider session;
        AnimationMatchData animMatchData;
        EntityComponent currentlyInteractedEntity;

        MatchMessageConsumer matchMessageConsumer;

        protected override void start()
        {
            base.start();
            session = SessionProvider.Find();
            animMatchData = AnimationMatchData.Find();
            matchMessageConsumer = Finder.FindOrThrow<MatchMessageConsumer>();

            session.AddListener<PlayerInteractedWithEntityEffect>(onOpponentInteraction);
        }

        protected override void onDestroy()
        {
            base.onDestroy();
            session.RemoveListener<PlayerInteractedWithEntityEffect>(onOpponentInteraction);
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            bool animateNow = shouldAnimateNow();

            if (!animateNow)
            {
                // Don't let quick, timeline activity-interrupted interactions revert back to showing opponent is interacting after they're done.
                currentlyInteractedEntity = null;
                return;
            }

            if (currentlyInteractedEntity == null)
            {
                // If it hasn't been set, we haven't seen any Opponent-initiated interactions.
                return;
            }

            // The as-cast gives null when the configuration found for this entity is not a
            // PhoenixMatchConfiguration or none is found, and that case only logs a warning.
            PhoenixMatchConfiguration entityConfig = getConfig(cards, currentlyInteractedEntity.Composition) as PhoenixMatchConfiguration;
            if (entityConfig != null)
            {
                entityConfig.OpponentInteracting = true;
            }
            else
            {
                Debug.LogWarning("Opponent seems to have interacted with entity " + currentlyInteractedEntity + ", but we can't render this because the entity is not being provided in updateCards()!");
            }
        }

        bool shouldAnimateNow()
        {
            if (!animMatchData.Initialized)
            {
                return false;
            }

            // With suppression on, an active MatchCommandQueue on the message consumer's
            // GameObject holds back the highlight.
            if (suppressDuringAnimationTimelineActivity &&
                (matchMessageConsumer.GetComponent<MatchCommandQueue>().Active))
            {
                return false;
            }

            return true;
        }

        void onOpponentInteraction(PlayerInteractedWithEntityEffect interactionMsg)
        {
            // An empty GUID is turned into null so both mean no entity; the null is written back
            // into the message object itself.
            if (interactionMsg.entityID.IsEmptyGUID())
            {
                interactionMsg.entityID = null;
            }
            if (interactionMsg.entityID != null)
            {
                // An ID not known to the animation data, or data not yet initialized, logs a
                // warning and clears the entity instead of keeping the previous one.
                if (animMatchData.Initialized && animMatchData.Entities.All.ContainsKey(interactionMsg.entityID))
                {
                    currentlyInteractedEntity = animMatchData.Entities.All[interactionMsg.entityID];
                }
                else
                {
                    Debug.LogWarningFormat("Opponent interacted with EntityID '{0}' but we know of no such entity!", interactionMsg.entityID);
                    currentlyInteractedEntity = null;
                }
            }
            else
            {
                currentlyInteractedEntity = null;
            }            
        }
    }
}
