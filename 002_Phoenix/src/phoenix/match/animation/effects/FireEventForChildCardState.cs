/*
 * Works in two passes: dirtyUpdate picks the watched card from the model's children, and the
 * renderer manager, which this component registers with while enabled, later calls UpdateCards
 * with visibility data per card. UpdateCards tests that card against the EffectCondition
 * components on the same GameObject and fires conditionalEvent only when the combined result
 * differs from the previous one. hasFiredForCurrentCard can block further firing for a card until
 * a new card is picked or ResetFiredState is called.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.match.persistedEffects.conditions;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.match.animation.effects {
    /// <summary>
    /// A subscriber which watches a match area type (e.g. pile) and pulls specific data
    /// from that area, in this case an entity which contains children, then evaluates
    /// that data to see if it fits some supplied criteria for state, raising an event whenever
    /// the result changes. Useful for doing fancier things than SimpleStaticViews allow, like firing
    /// state evaluations on a child of a child, evaluating against context as well as entity state, etc.
    /// </summary>
    public class FireEventForChildCardState : VersionedSubscriber<EntityComponent>, IRenderRequester {

        [SerializeField, Tooltip("The UnityEvent to trigger based on whether the card meets the supplied conditions.")]
        UnityEventBool conditionalEvent;

        [SerializeField, Tooltip("Whether or not to only check introduced entities (should almost always be true).")]
        bool onlyCheckIntroduced = true;

        [SerializeField, Tooltip("The child index of the card whose state to check.")]
        int childIndex = 0;

        [SerializeField, Tooltip("Whether to check the index from the end of the list instead of the beginning.")]
        bool checkFromEnd = false;

        [SerializeField, Tooltip("Whether to only fire once for an individual card (resets when watched card changes)")]
        bool fireOncePerCard;

        [SerializeField, Tooltip("The default state to use if there is no entity.")]
        bool defaultState;

        RendererManager rendererManager;
        EntityComponent cachedCard;
        bool hasFiredForCurrentCard;
        readonly List<EffectCondition> effectConditions = new List<EffectCondition>();
        bool lastState;

        public int Layer { get { return 256; } }

        /// <summary>
        /// Adds every child's Version to the base version, so a change inside a child also marks
        /// this dirty; base 5 with children at 2 and 3 gives 10.
        /// </summary>
        protected override ulong version {
            get {
                ulong childVersion = 0;
                if(model != null && model.Children != null) {
                    for (int i = 0; i < model.Children.Count; ++i) {
                        childVersion += (ulong)model.Children[i].Version;
                    }
                }
                return base.version + childVersion;
            }
        }

        protected override void onEnable() {

            base.onEnable();

            // Notify the renderer manager of interest in the card
            rendererManager = solnerex.core.Finder.FindOrThrow<RendererManager>();
            rendererManager.Register(this);
            // Checked on every enable; a negative index is logged and replaced by 0 so the search
            // below has a valid starting point.
            if (childIndex < 0) {
                Debug.LogErrorFormat("Invalid child index on {0}: {1}; defaulting to 0.", GetType().Name, childIndex);
                childIndex = 0;
            }
        }

        protected override void onDisable() {
            base.onDisable();
            if (rendererManager != null) {
                rendererManager.Unregister(this);
            }
        }

        protected override void start() {
            base.start();
            // Conditions are gathered once at start; components added later are not consulted.
            effectConditions.AddRange(GetComponents<EffectCondition>());
        }

        protected override void dirtyUpdate() {
            if (model == null) {
                // Without a model there is no card, so UpdateCards falls back to defaultState.
                cachedCard = null;
            } else {
                // Counts children that pass the introduction filter and takes the one that lifts
                // the count above childIndex. With childIndex 1 and children A introduced, B not,
                // C introduced, A makes the count 1, B leaves it at 1, and C makes it 2, so C is
                // chosen.
                int visibleExpectedIndex = 0;
                EntityComponent newCachedCard = null;
                for (int i = 0; i < model.Children.Count; i++) {
                    int actualIndex = checkFromEnd ? model.Children.Count - 1 - i : i;
                    if (!onlyCheckIntroduced || model.Children[actualIndex].Introduced) {
                        visibleExpectedIndex++;
                    }
                    if (visibleExpectedIndex > childIndex) {
                        newCachedCard = model.Children[actualIndex];
                        if (!ReferenceEquals(cachedCard, newCachedCard)) {
                            hasFiredForCurrentCard = false;
                        }
                        break;
                    }
                }

                // With fewer qualifying children than childIndex + 1, no child is picked and this
                // becomes null.
                cachedCard = newCachedCard;
            }
        }

        #region IRenderRequester

        public void UpdateCards(IDictionary<DataComposition, VisibilityConfiguration> cards) {

            // No card, or a card missing from the dictionary, gives defaultState; a present card
            // is true only if every condition applies, and true when there are no conditions.
            bool newState = defaultState;
            VisibilityConfiguration configData;
            if (cachedCard != null && cards.TryGetValue(cachedCard, out configData)) {
                newState = true;
                foreach (var condition in effectConditions) {
                    // The as cast hands a configuration of another type to the condition as null.
                    if (!condition.Applies(cachedCard, configData as PhoenixMatchConfiguration)) {
                        newState = false;
                        break;
                    }
                }
            }

            // Fires only on a change. With fireOncePerCard set, the first firing blocks later ones
            // for this card; otherwise the flag stays false. lastState updates even while blocked,
            // so later changes compare against the newest state.
            if (!hasFiredForCurrentCard && newState != lastState) {
                conditionalEvent.Invoke(newState);
                hasFiredForCurrentCard = fireOncePerCard;
            }

            lastState = newState;
        }
        #endregion

        /// <summary>
        /// Lets the current card fire again on its next state change; ResetEventFiredOnTurnPhases
        /// calls this.
        /// </summary>
        public void ResetFiredState() {
            hasFiredForCurrentCard = false;
        }
    }
}
