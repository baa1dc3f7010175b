/*
 * Presents a set of reward offers one at a time through a named context object. After a null or
 * empty set and a free slot are checked, the offers are sorted. The first offer is stored in a
 * RewardsContainerContext. The Rewards scene is loaded only if some offer has normal presentable
 * rewards. Each offer is then placed in the context in turn. Normal offers wait for
 * PlayerAcknowledgementState.Acknowledged, and others are dismissed at once. The context is
 * removed at the end. IFailable reports an error code 1 when the offer set is null or empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.achievements.messages.incoming;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.products;
using solnerex.core.util;
using phoenix.command;
using phoenix.data.context;
using phoenix.match.notifications;
using UnityEngine;

namespace phoenix.rewards.commands
{    
    class PresentRewardsToPlayer : Command, IFailable
    {        
        public const string ContextName = "GoToRewardsContext";
        public const string OutroContextName = "GoToRewardsOutroContext";
        readonly IEnumerable<IHasRewards> offers;

        static readonly ErrorInfo ErrorInfo_NoRewardsToShow = new ErrorInfo
        {
            Code = 1,
            Exception = new Exception("No rewards to show")
        };

        const float Timeout = 10;

        public PresentRewardsToPlayer(IHasRewards offer)
        {
            offers = offer.Only();
        }

        public PresentRewardsToPlayer(IEnumerable<IHasRewards> offers)
        {
            this.offers = offers;
        }

        protected override IEnumerator execute()
        {
            if (offers == null)
            {
                Debug.LogError("Not presenting null offers.");
                yield break;
            }
            if (!offers.Any())
            {
                Debug.LogError("Not presenting 0 offers.");
                yield break;
            }

            //If we are already showing an overlay of reward you can't have another one at the same time, wait for it to finish.
            bool canProceed = !ContextObjectUtil.HasContextObject(ContextName);
			if (!canProceed)
            {
                // canProceed becomes true only through the ThenMaybe callback. If the wait is
                // interrupted after Timeout, it stays false and the command gives up below.
                yield return new InterruptableCommand(waitForRewardPresentationContext())
                    .InterruptAfter(Timeout)
                    .ThenMaybe(() => canProceed = true);
			}

            if (!canProceed)
            {
                Debug.LogErrorFormat("PresentRewardsToPlayer waited more than {0} seconds for another reward presentation to command to finish.", Timeout);
                yield break;
            }

            var offersList = offers.ToList();
            // Sorting puts completed quests first, then other offers, with completed games last.
            offersList.Sort(sortByOfferType);

            DataComposition contextObject = ContextObjectUtil.CreateContextObject(ContextName);
            var rewardOpeningContext = contextObject.Add(new PlayerAcknowledgementState());
            var rewardDefContext = contextObject.Add(new RewardsContainerContext());

            // The first offer is set before the scene loads because the Rewards scene's reader
            // throws when the context is missing and stops polling when the offer is null.
            rewardDefContext.iCanHasRewards = offersList.FirstOrDefault();

            //Not all rewards to be presented : advancedSummary are normal rewards and will need a ChestOpening and Present the rewards
            if (offers.Any((offer) => offer.HasNormalPresentableRewards()))
            {
                yield return new UI.globalNav.SceneTransition(PhxScenes.Rewards, string.Empty, string.Empty);
            }

            ToastRewardForOpening toaster = null;
            Finder.TryFind(out toaster);
            //Not all rewards to be presented : advancedSummary are normal rewards and will need a ChestOpening and Present the rewards
            foreach (IHasRewards offer in offersList)
            {
                rewardDefContext.iCanHasRewards = offer;
                if(toaster != null)
                {
                    toaster.InitializeToasterForRewardsDisplay(rewardDefContext.iCanHasRewards);
                }
                if (offer.HasNormalPresentableRewards())
                {
                    // Acknowledged is reset before each normal offer because the previous offer
                    // left it true. Without the reset, the wait would end at once.
                    rewardOpeningContext.Acknowledged = false;
                    do
                    {
                        yield return null;
                    } while (!rewardOpeningContext.Acknowledged);
                }
                else
                {
                    DismissContextNotification.DismissRewardsToPlayerContextNotification();
                }
            }
            ContextObjectUtil.CleanupContextObject(ContextName, true);
        }

        /// <summary>
        /// Maps each offer to a factor: AchievementCompleted gives -1, PhoenixGameCompleted gives
        /// 1, and anything else gives 0. The factors are then compared. A quest compared with a
        /// finished game gives -1.CompareTo(1) = -1, so the quest sorts first. Equal factors return
        /// 0, and List.Sort does not keep their original order.
        /// </summary>
        int sortByOfferType(IHasRewards rewardX, IHasRewards rewardY)
        {
            int rewardXSortFactor = 0;
            AchievementCompleted questXCompleted = rewardX as AchievementCompleted;
            PhoenixGameCompleted gameXCompleted = rewardX as PhoenixGameCompleted;

            if (questXCompleted != null)
            {
                rewardXSortFactor = -1;
            }
            else if(gameXCompleted !=null)
            {
                rewardXSortFactor = 1;
            }

            int rewardYSortFactor = 0;
            AchievementCompleted questYCompleted = rewardY as AchievementCompleted;
            PhoenixGameCompleted gameYCompleted = rewardY as PhoenixGameCompleted;

            if (questYCompleted != null)
            {
                rewardYSortFactor = -1;
            }
            else if (gameYCompleted != null)
            {
                rewardYSortFactor = 1;
            }

            return rewardXSortFactor.CompareTo(rewardYSortFactor);
        }

        static IEnumerator waitForRewardPresentationContext()
        {            
            while (ContextObjectUtil.HasContextObject(ContextName))
            {
                yield return null;
            }
        }

        /// <summary>
        /// A non-empty offer set reports ErrorInfo.NONE. A null or empty set reports
        /// ErrorInfo_NoRewardsToShow, matching the early exits in execute.
        /// </summary>
        ErrorInfo IFailable.Status()
        {
            if (offers != null && offers.Any())
            {
                return ErrorInfo.NONE;
            }
            else
            {
                return ErrorInfo_NoRewardsToShow;
            }
        }

        bool IFailable.Completed { get { return this.Completed; } }
    }
}
