/*
 * Plays a configured chain of RenderAnimator prefabs over randomly ordered cards of one card type,
 * and places those cards as the chain runs. Start loads the offline archetypes, then the
 * Archetypes source, and only then launches the sequence as a command. Each step spawns its prefab
 * and waits until that instance is destroyed before it advances currentIndex. Update relaunches
 * the sequence after it completes when Loop is set. updateCards reads currentIndex, the live
 * instance and currentEntities to put the cards on the start points or on a step's end points.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.animation;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.renderer.configData;
using phoenix.util;
using UnityEngine;
using Random = UnityEngine.Random;

namespace phoenix.match.dev
{
    public sealed class RenderAnimatorTester : RenderRequester
    {
        /// <summary>
        /// One step of the chain: the prefab to spawn and the points the chosen cards are placed
        /// on.
        /// </summary>
        [System.Serializable]
        public struct EffectSequenceElement
        {
            public RenderAnimator Prefab;
            public Transform[] EndPoints;
        }
        
        /// <summary>
        /// Only archetypes whose CardTypeData matches this type are drawn into the card list.
        /// </summary>
        public CardTypes CardType = CardTypes.Unit;

        public bool Loop = true;
        public EffectSequenceElement[] Sequence = new EffectSequenceElement[] {};
        public Transform[] StartPoints;
        private OfflineArchetypes offlineArchetypes;
        private Archetypes archetypes;
        /// <summary>
        /// Counts finished steps that had a prefab; updateCards uses it to index Sequence.
        /// </summary>
        private int currentIndex = 0;
        private RenderAnimator instance = null;
        private Command runningCommand;

        public override int Layer { get { return 0; } }
        /// <summary>
        /// Shared between playSequence, which fills it, and setPileConfig, which places its first
        /// cards.
        /// </summary>
        private List<DataComposition> currentEntities = new List<DataComposition>();
        
        protected override void start()
        {
            base.start();
            StartCoroutine(startAfterArchetypes());
        }

        /// <summary>
        /// The order matters: SetSource is given offlineArchetypes only after they report
        /// Initialized, and the sequence starts only after Archetypes is initialized too.
        /// </summary>
        private IEnumerator<object> startAfterArchetypes()
        {
            offlineArchetypes = new OfflineArchetypes();
            offlineArchetypes.Request();

            while (!offlineArchetypes.Initialized)
            {
                yield return null;
            }
            Debug.Log("[Tester] Archetypes loaded from cache, initializing archetypes.");

            archetypes = Archetypes.Find();
            archetypes.SetSource(offlineArchetypes);

            while (!archetypes.Initialized)
            {
                yield return null;
            }
            Debug.Log("[Tester] Archetypes initialized.");

            // runningCommand stays null until this point, so Update and updateCards do nothing
            // while loading.
            runningCommand = playSequence(Sequence.ToList()).AsCommand();
            StartCoroutine(runningCommand);
        }


        public void Update()
        {
            // A new pass starts only after the previous command completes; with Loop off, the
            // chain runs once.
            if (runningCommand != null && runningCommand.Completed && Loop)
            {
                runningCommand = playSequence(Sequence.ToList()).AsCommand();
                StartCoroutine(runningCommand);
            }
        }

        private IEnumerator<object> playSequence(IEnumerable<EffectSequenceElement> sequence)
        {
            // Every pass draws a fresh random order, and all steps in that pass use it, so each
            // step takes the same leading cards.
            currentEntities = generateEntityList().ToList();
            foreach (EffectSequenceElement sequenceElement in sequence)
            {
                if (sequenceElement.Prefab != null)
                {
                    instance = instantiate(sequenceElement, currentEntities);
                    // A destroyed Unity object tests false, so the loop waits for the animator to
                    // destroy itself.
                    while (instance)
                    {
                        yield return null;
                    }
                    currentIndex ++;
                }
                
            }
            // Resetting here makes updateCards fall back to the start points on the next pass.
            currentIndex = 0;
            currentEntities = new List<DataComposition>();
        }

        /// <summary>
        /// Draws the matching cards in random order without repeats: with 3 cards, it picks one of
        /// indices 0 to 2, yields it, removes it, then picks from the 2 that remain.
        /// </summary>
        IEnumerable<DataComposition> generateEntityList()
        {
            var cards = offlineArchetypes.All.Values.Where(CardUtil.IsCard).Where(x => x.GetOne<CardTypeData>().CardType == CardType).ToList();
            while (cards.Count > 0)
            {
                var index = Random.Range(0, cards.Count);
                yield return cards[index];
                cards.RemoveAt(index);
            }
        }

        private RenderAnimator instantiate(EffectSequenceElement sequence, IEnumerable<DataComposition> entities)
        {
            var viewConfigs = manager.GetCards(96);
            var instance = sequence.Prefab.Instantiate(transform);
            // Takes one card per RenderRoot under the instance, inactive ones included; with two
            // roots, the first two shuffled cards are used.
            var cards = entities.Take(instance.GetComponentsInChildren<RenderRoot>(true).Length).ToList();

            instance.Initialize(viewConfigs, cards);
            
            // Ready is set only when the animator reports that parameter.
            if(instance.GetComponent<Animator>().HasProperty(Animator.StringToHash("Ready")))
            {
                //force cards to be in ready state
                instance.GetComponent<Animator>().SetBool("Ready", true);
            }
            return instance;
        }

        /// <summary>
        /// It chooses where the cards go. While an instance is alive, they go to the current step's
        /// end points. With no instance at index 0, they go to StartPoints. Otherwise they stay on
        /// the previous step's end points. For example, after step 0 finishes, currentIndex is 1
        /// and the destroyed instance tests null, so Sequence[0].EndPoints is used until step 1
        /// spawns.
        /// </summary>
        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            if (runningCommand != null && !runningCommand.Completed)
            {
                var e = this.Sequence[currentIndex];

                if (instance != null)
                {
                    setPileConfig(cards, e.EndPoints);

                }
                else if (currentIndex == 0)
                {
                    setPileConfig(cards, StartPoints);
                }
                else
                {
                    var prev = this.Sequence[currentIndex - 1];
                    setPileConfig(cards, prev.EndPoints);
                }
                
            }
        }

        void setPileConfig(IDictionary<DataComposition, VisibilityConfiguration> cards, Transform[] points)
        {
            // The i-th card goes to the i-th point; extra points or extra cards are ignored.
            for (int i = 0; i < points.Length && i < currentEntities.Count; i++)
            {                
                // The config returned for each card is cast to PhoenixConfiguration.
                var config = (PhoenixConfiguration)getConfig(cards, currentEntities[i]);
                config.Transform = new GlobalTransform(points[i]);
                config.Show = true;
                config.Mode = DisplayMode.Detailed;
            }
        }
    }
}
