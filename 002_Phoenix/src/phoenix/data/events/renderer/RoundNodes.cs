/*
 * Rebuilds a row of round nodes from RoundListData. Each refresh destroys the old node objects and
 * picks which rounds to show, hiding losses outside Gauntlet mode. It then instantiates one prefab
 * per shown round into the slot with the same index. The prefab follows the best chest rarity the
 * following round adds, and the miniboss and boss prefabs override it. The node for the last
 * completed round may start a timed celebration that hides some objects and locks node
 * interaction, and the lookup methods read the state left by the last refresh.
 */
#region

using System.Collections.Generic;
using System.Collections;
using System.Linq;
using solnerex.core;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data.composition;

#endregion

// ReSharper disable InconsistentNaming

namespace phoenix.data.events.renderer
{
    internal sealed class RoundNodes : VersionedSubscriber<RoundListData>
    {
        /// <summary>
        /// Indexed in step with the shown rounds, so there must be at least as many slots as shown
        /// rounds or the refresh throws.
        /// </summary>
        [SerializeField] private List<Transform> slots;
        /// <summary>
        /// Index 0 is used when the next round has no rewards, and an index past the end falls back
        /// to the last entry.
        /// </summary>
        [SerializeField] private List<SubscriptionProvider> nodePrefabs; //Order is incorporated. Lowest rarity (0) will be first, vice versa for last on list
        [SerializeField] private SubscriptionProvider minibossPrefab;
        [SerializeField] private SubscriptionProvider bossPrefab;
        [SerializeField] private float celebrationDelaySecs = 1.0f;
        [SerializeField] private float postCelebrationSecs = 1.0f;

        [SerializeField]
        private List<GameObject>
            deactivatedDuringCelebration;

        /// <summary>
        /// Node objects in creation order; GetNodeRendererIndexByRoundData reports positions in
        /// this list.
        /// </summary>
        private readonly List<GameObject> renderers = new List<GameObject>();
        /// <summary>
        /// Keyed by RoundNumber; Add throws if two shown rounds share a number.
        /// </summary>
        private readonly Dictionary<int, GameObject> renderersByRoundNumber = new Dictionary<int, GameObject>();
        private GameModeProvider gameModeProvider;
        /// <summary>
        /// Rounds shown on the last refresh, after the loss filter; the lookup methods search this
        /// list.
        /// </summary>
        private List<RoundData> renderedRounds = new List<RoundData>();

        public List<GameObject> Renderers
        {
            get { return renderers; }
        }

        public RoundData GetCurrentEventNodeRoundData()
        {
            // First throws when no shown round is Available, so callers need an active round.
            return renderedRounds.First(round => round.RoundState == OpponentStatus.Available);
        }

        public GameObject GetCurrentEventNodeGameObject()
        {
            return GetEventNodeGameObjectByRoundNumber(GetCurrentEventNodeRoundData().RoundNumber);
        }

        public GameObject GetEventNodeGameObjectByRoundNumber(int roundNumber)
        {
            // Throws KeyNotFoundException for a round number that was not shown on the last
            // refresh.
            return renderersByRoundNumber[roundNumber];
        }

        public int GetNodeRendererIndexByRoundData(RoundData selectedRoundData)
        {
            GameObject renderer;
            // Returns -1 when the round was not rendered or its node object has since been
            // destroyed, which Unity reports as null.
            if (!renderersByRoundNumber.TryGetValue(selectedRoundData.RoundNumber, out renderer) || renderer == null)
            {
                return -1;
            }

            return renderers.IndexOf(renderer);
        }

        protected override void dirtyUpdate()
        {
            // Unity defers Destroy to the end of the frame, so the old nodes still exist while the
            // new ones are created.
            foreach (var renderer in renderers)
            {
                Destroy(renderer);
            }

            renderers.Clear();
            renderersByRoundNumber.Clear();

            if (gameModeProvider == null)
                Finder.TryFind(out gameModeProvider);

            var rounds = model.Rounds.Select(x => x.GetOne<RoundData>());

            renderedRounds.Clear();
            //For gauntlet we want the node view to be different (we still use round data for this view but want to show losses).
            if (getCurrentGameMode() != GameModes.Gauntlet)
            {
                renderedRounds.AddRange(rounds.Where(x => !x.IsLoss));
            }
            else
            {
                renderedRounds.AddRange(rounds);
            }

            // Only the last Complete round in shown order gets the celebration check.
            var lastRoundWon =
                renderedRounds.Where(x => x.RoundState == OpponentStatus.Complete).LastOrDefault();

            for (var i = 0; i < renderedRounds.Count; i++)
            {
                // The last shown round compares against FinalRoundRewards; with 3 shown rounds,
                // index 0 uses round 1's rewards and index 2 uses FinalRoundRewards.
                var nextRoundRewards = i + 1 > renderedRounds.Count - 1
                    ? model.FinalRoundRewards
                    : renderedRounds[i + 1].Rewards;

                // The node's look comes from what the following round's rewards add over this
                // round's own rewards.
                var roundNodeGameObject = createRoundNodeGameObject(renderedRounds[i], renderedRounds[i].Rewards,
                    nextRoundRewards, slots[i], renderedRounds[i] == lastRoundWon);

                //If invalid (missing prefab) then the node is ignored
                if (roundNodeGameObject != null)
                {
                    renderers.Add(roundNodeGameObject);
                    renderersByRoundNumber.Add(renderedRounds[i].RoundNumber, roundNodeGameObject);
                }
            }
        }

        private GameObject createRoundNodeGameObject(RoundData round,
            VersionedList<ChestRewardStates> previousRewards, VersionedList<ChestRewardStates> nextRewards,
            Transform parent, bool isLastRoundWon)
        {
            var nextChestIndex = 0;

            // With no next rewards the index stays 0; otherwise it is the rarity's enum value plus
            // one, so a value of 2 picks nodePrefabs[3].
            if (!CollectionUtil.IsEmpty(nextRewards))
                nextChestIndex = (int) getChestRewardByUpgrade(previousRewards, nextRewards) + 1;

            //If there are more rarities than node prefabs defined.
            if (nextChestIndex >= nodePrefabs.Count)
            {
                Debug.LogWarning(string.Format("Index {0} out of range {1}, defaulting to node rarity {2}",
                    nextChestIndex,
                    nodePrefabs.Count, nodePrefabs.Count - 1), this);
                nextChestIndex = nodePrefabs.Count - 1;
            }

            var prefab = nodePrefabs[nextChestIndex];

            // Miniboss is checked first, so a round flagged as both uses minibossPrefab, and
            // either flag discards the rarity prefab.
            if (round.IsMiniBossRound)
                prefab = minibossPrefab;
            else if (round.IsBossRound)
                prefab = bossPrefab;

            var roundNode = GameObjectUtil.Instantiate(prefab, parent);

            roundNode.Data = round.Composition;

            if (isLastRoundWon)
            {
                // The celebration runs only when the events context has an EventStateDisplay that
                // asks for it; without a display it is skipped.
                var eventStateDisplay = ContextObjectUtil.GetContextObjectByComponent<EventStateDisplay>("EventsContext");
                var performCelebration = eventStateDisplay != null && eventStateDisplay.PerformEventCelebration;
                if (performCelebration)
                {
                    // StartCoroutine runs the coroutine up to its first yield right away, while
                    // renderers holds only the nodes created so far.
                    StartCoroutine(changeDataForCelebrationAnimation(round));
                }
            }

            return roundNode.gameObject;
        }

        private ChestRewardStates getChestRewardByUpgrade(VersionedList<ChestRewardStates> previousRewards,
            VersionedList<ChestRewardStates> nextRewards)
        {
            var nextChestRarity = ChestRewardStates.Bronze;
            if (nextRewards.Count > 0)
            {
                // Except yields the distinct rarities in nextRewards that are absent from
                // previousRewards; previous {Bronze} and next {Bronze, X} give X, and if nothing
                // is new the highest next rarity is used.
                var resultRewardList = nextRewards.Except(previousRewards);
                nextChestRarity = resultRewardList.Count() > 0
                    ? resultRewardList.Max()
                    : nextRewards.Max();
            }

            return nextChestRarity;
        }

        private IEnumerator changeDataForCelebrationAnimation(RoundData animatingRoundData)
        {
            foreach (var deactivateObject in deactivatedDuringCelebration)
            {
                if (deactivateObject == null)
                    continue;

                deactivateObject.SetActive(false);
            }

            // A lazy query: it is evaluated again at the re-enable loop, and then it covers the
            // renderers present at that time.
            var nonInteractableDuringCelebration =
                renderers.Select(renderer => renderer.GetComponent<Selectable>());
            foreach (var selectable in nonInteractableDuringCelebration)
            {
                if (selectable == null)
                    continue;
                selectable.interactable = false;
            }

            // The pre-win state is shown for celebrationDelaySecs, then cleared for
            // postCelebrationSecs before anything is restored; with the defaults the lock lasts
            // two seconds.
            animatingRoundData.ShowInPreWinState = true;
            yield return new WaitForSeconds(celebrationDelaySecs);
            animatingRoundData.ShowInPreWinState = false;
            yield return new WaitForSeconds(postCelebrationSecs);

            foreach (var activateObject in deactivatedDuringCelebration)
            {
                if (activateObject == null)
                    continue;

                activateObject.SetActive(true);
            }

            foreach (var selectable in nonInteractableDuringCelebration)
            {
                if (selectable == null)
                    continue;
                selectable.interactable = true;
            }
        }

        private GameModes getCurrentGameMode()
        {
            return ContextObjectUtil.GetContextObjectByComponent<GameMode>("EventsContext").Mode;
        }
    }
}
