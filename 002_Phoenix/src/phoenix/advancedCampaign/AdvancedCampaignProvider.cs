/*
 * Builds a map from campaign id to each non-puzzle campaign's data composition, taken from
 * archetype data, and keeps it in step with session messages. Start resolves the account,
 * archetype and session providers, subscribes to two session messages and starts
 * initializeCampaignEntries, which waits for archetypes and seeds each campaign with an empty
 * AdvancedCampaignNodeData. Campaign status messages fill those node lists, and account updates
 * carry the completed-campaign list. Both handlers wait for Initialized, then run
 * determineCampaignProgress to recompute status, animation and forced-scene data, and updateData
 * to write the map back. The read-only properties answer questions about the three intro campaigns
 * from that shared map.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.account.messages.incoming;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.@async;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.session;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.enums;
using phoenix.notifications;
using phoenix.preferences;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.advancedCampaign
{
    /// <summary>
    /// Holds one DataComposition per campaign id and answers tutorial and intro-campaign progress
    /// questions from those compositions.
    /// </summary>
    public class AdvancedCampaignProvider : MapProvider<CampaignID, DataComposition>, IAsyncData
    {
        
        /// <summary>
        /// Fixed ids of the three intro campaigns; IntroCampaignsIDs below lists them in play
        /// order, and several properties special-case them.
        /// </summary>
        private static readonly CampaignID TutorialCampaignID = new CampaignID("cb52ce9a-86f2-4840-a82a-35444d73bd23");
        private static readonly CampaignID InitialIntroCampaignID = new CampaignID("b5acdba0-0209-48dc-ae50-0fbaa57298e3");
        private static readonly CampaignID FinalIntroCampaignID = new CampaignID("85525645-b531-4bda-93a5-d335fb1654c5");

        /// <summary>
        /// The campaigns in the order that they appear.
        /// </summary>
        private static readonly List<CampaignID> IntroCampaignsIDs = new List<CampaignID>()
        {
            TutorialCampaignID,
            InitialIntroCampaignID,
            FinalIntroCampaignID
        };

        /// <summary>
        /// The solitaire Id of the very first stranger game that we play.
        /// </summary>
        private static readonly SolitaireID StrangerGameSolitaireID = new SolitaireID("123805c6-bbc3-46f6-8d10-c8bad61a568d");
        
        /// <summary>
        /// The first node in the stranger campaign. Used to send us back
        /// to the landing scene if we stop playing after the tutorial
        /// and end up outside a match. 
        /// </summary>
        private static readonly CampaignID FirstStrangerCinematicNode = new CampaignID("2ae47e90-d93c-482f-91db-1315a182ac5b");

        /// <summary>
        /// Lazily cached by InTutorial. The cached object is the same instance stored in the map,
        /// so node changes made later through AddNode on it are still visible here.
        /// </summary>
        private AdvancedCampaignNodeData tutorialCampaignNodeData;

        /// <summary>
        /// Set in Start, so these fields stay null until Start has run; OnDestroy checks session
        /// for that reason.
        /// </summary>
        private AccountProvider account;
        private Archetypes archetypes;
        private SessionProvider session;

        /// <summary>
        /// Returns true if the provided campaign ID is one of the intro campaigns.
        /// </summary>
        public static bool IsIntroCampaign(CampaignID campaignID)
        {
            // Plain membership test against the three fixed ids, independent of any loaded data.
            return IntroCampaignsIDs.Contains(campaignID);
        }

        /// <summary>
        /// Reset to false and recomputed on every determineCampaignProgress pass; the public setter
        /// lets other code clear it in between.
        /// </summary>
        public bool HaveNewCampaignAvailable { get; set; }

        /// <summary>
        /// True after a progress pass if at least one campaign came out InProgress.
        /// </summary>
        public bool HaveCampaignInProgress { get; private set; }
        
        /// <summary>
        /// Latched by updateData: once all three intro campaigns have node data with at least one
        /// chapter, it becomes true and is not checked again.
        /// </summary>
        public bool IntroCampaignDataInitialized { get; private set; }

        /// <summary>
        /// Ids whose completion animation has already been shown, rebuilt from the pipe-separated
        /// preference on each progress pass.
        /// </summary>
        public HashSet<string> CompletionAnimatedCampaigns { get; private set; }

        /// <summary>
        /// Whether the player is currently playing the tutorial campaign.
        /// </summary>
        public bool InTutorial
        {
            get
            {
                DataComposition data;
                // The lookup runs only until the cache is filled; if the tutorial campaign is not
                // yet in the map, the cache stays null and the property returns false.
                if (tutorialCampaignNodeData == null && All.TryGetValue(TutorialCampaignID, out data))
                {
                    tutorialCampaignNodeData = data.GetOne<AdvancedCampaignNodeData>();
                }

                if (tutorialCampaignNodeData != null)
                {
                    // In the tutorial only while its first available chapter is chapter 0; any
                    // other index, including -1, counts as past it.
                    return tutorialCampaignNodeData.GetFirstAvailableChapterIndex() == 0;
                }
                
                return false;
            }
        }

        /// <summary>
        /// Whether the player has played the main intro campaign after the tutorial campaign.
        /// </summary>
        public bool PlayedNonTutorialCampaign
        {
            get
            {
                // Short-circuits while still in the tutorial or before all intro campaigns have
                // chapters, so the indexing below runs only on loaded data.
                if (InTutorial || !IntroCampaignDataInitialized)
                {
                    return false;
                }
                
                DataComposition data;
                AdvancedCampaignNodeData nodeData = null;
                if (All.TryGetValue(InitialIntroCampaignID, out data))
                {
                    data.TryGetOne(out nodeData);
                }
                
                IsCompleteData campaignComplete = null;
                if (nodeData != null)
                {
                    // Only the first node of chapter 0 of the initial intro campaign decides the
                    // answer; later nodes are not inspected.
                    ReadOnlyVersionedList<DataComposition> chapterNodes = nodeData.GetNodesForChapter(0);
                    if (chapterNodes != null && chapterNodes.Count > 0)
                    {
                        chapterNodes[0].TryGetOne(out campaignComplete);
                    }    
                } 
                
                // A missing campaign, missing node data, empty chapter or absent IsCompleteData
                // all lead to false.
                return campaignComplete != null && campaignComplete.IsComplete;
            }
        }

        /// <summary>
        /// Whether the player is currently playing a tutorial campaign game.
        /// </summary>
        public bool InTutorialMatch
        {
            get
            {
                // Calling InTutorial first also fills tutorialCampaignNodeData when the tutorial
                // campaign is loaded, which the checks below rely on.
                if (InTutorial)
                {
                    return true;
                }

                CurrentMatch currentMatch = Finder.FindOrThrow<CurrentMatch>();
                // Without a current solitaire id or any tutorial chapters, the current match
                // cannot be matched to a tutorial node.
                if (currentMatch.SolitaireID == null || tutorialCampaignNodeData == null || tutorialCampaignNodeData.ChapterCount <= 0)
                {
                    return false;
                }
                
                // Only chapter 0 of the tutorial is scanned; the match is a tutorial match if its
                // solitaire id equals any node's solitaire id there.
                ReadOnlyVersionedList<DataComposition> chapterNodes = tutorialCampaignNodeData.GetNodesForChapter(0);
                foreach (DataComposition node in chapterNodes)
                {
                    if (node.GetOne<NodeData>().SolitaireID == currentMatch.SolitaireID)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Whether or not the first node in the tutorial campaign has been completed.
        /// </summary>
        public bool FirstTutorialNodeIncomplete
        {
            get
            {
                DataComposition composition;
                // False when the tutorial campaign is not in the map; otherwise requires chapter 0
                // to be the first available one and its first node to be not yet complete.
                return All.TryGetValue(TutorialCampaignID, out composition)
                       && composition.GetOne<AdvancedCampaignNodeData>().GetFirstAvailableChapterIndex() == 0
                       && !composition.GetOne<AdvancedCampaignNodeData>().GetNodesForChapter(0)[0].GetOne<IsCompleteData>().IsComplete;
            }
        }

        /// <summary>
        /// Whether the player has completed the first 3 intro campaigns.
        /// </summary>
        public bool IntroCampaignsComplete
        {
            get
            {
                // Campaigns that are missing or have no chapters are skipped, so they do not block
                // a true result; true is returned only if every checked chapter's nodes are all
                // complete.
                foreach (CampaignID campaignID in IntroCampaignsIDs)
                {
                    DataComposition introCampaign;
                    if (!All.TryGetValue(campaignID, out introCampaign))
                    {
                        continue;
                    }

                    AdvancedCampaignNodeData nodeData = introCampaign.GetOne<AdvancedCampaignNodeData>();
                    if (nodeData.ChapterCount == 0)
                    {
                        continue;
                    }

                    // We don't want to check the Final Intro Campaign since it might be locked from this player.
                    // We do need the Initial Intro Campaign included though since we have a UI state 
                    // after its first node that needs to show if it was complete. (PHXC-7701 & PHXC-6606)
                    int chapterCountToCheck = campaignID == FinalIntroCampaignID ? 2 : nodeData.ChapterCount;
                    // For example, with three chapters in the initial intro campaign, chapters 0
                    // to 2 are flattened into one node sequence and each node's IsCompleteData
                    // must be complete; the final intro campaign only ever checks chapters 0 and
                    // 1.
                    if (!Enumerable.Range(0, chapterCountToCheck)
                        .SelectMany(a => nodeData.GetNodesForChapter(a))
                        .All(a => a.GetOne<IsCompleteData>().IsComplete))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Whether the player is inside the very first stranger game.
        /// </summary>
        public bool InStrangerGame()
        {
            CurrentMatch currentMatch = Finder.FindOrThrow<CurrentMatch>();
            // The explicit null test keeps a match with no solitaire id from being compared with
            // the fixed stranger id.
            return currentMatch.SolitaireID != null && currentMatch.SolitaireID == StrangerGameSolitaireID;
        }

        /// <summary>
        /// Determines the first incomplete intro campaign that should be played next.
        /// Defaults to Tutorial Campaign if encountering an issue.
        /// </summary>
        public CampaignID FirstIncompleteIntroCampaign
        {
            get
            {
                // Walks the intro campaigns in play order and returns the first whose progress
                // status is anything but Completed.
                foreach (CampaignID campaignID in IntroCampaignsIDs)
                {
                    DataComposition dataComposition;
                    if (!All.TryGetValue(campaignID, out dataComposition))
                    {
                        // A missing intro campaign falls back to the tutorial id, and so does the
                        // case where all three are complete.
                        return TutorialCampaignID;
                    }

                    AdvancedCampaignProgressData progressData = dataComposition.GetOne<AdvancedCampaignProgressData>();
                    if (progressData.Status != CampaignProgressStatus.Completed)
                    {
                        return campaignID;
                    }
                }

                return TutorialCampaignID;
            }
        }

        /// <summary>
        /// Whether the player needs to see the auto-transition to the landing scene.
        /// </summary>
        public bool NeedsToSeeLandingAutoTransition
        {
            get
            {
                DataComposition dataComposition;
                if (!All.TryGetValue(InitialIntroCampaignID, out dataComposition))
                {
                    return false;
                }

                AdvancedCampaignProgressData progressData = dataComposition.GetOne<AdvancedCampaignProgressData>();
                // True until the initial intro campaign reaches Completed; false if that campaign
                // is not loaded.
                return progressData.Status != CampaignProgressStatus.Completed;
            }
        }

        private void Start()
        {
            account = Finder.FindOrThrow<AccountProvider>();
            archetypes = Finder.FindOrThrow<Archetypes>();
            session = Finder.FindOrThrow<SessionProvider>();
            // Listeners are registered before the initialization coroutine starts, so messages
            // that arrive early start coroutines that wait for Initialized.
            session.AddListener<MicroCampaignStatus>(handleCampaignStatus);
            session.AddListener<AccountPropertiesUpdated>(handleAccountUpdate);
            
            StartCoroutine(initializeCampaignEntries());

            // The finish-campaign notification applies only after the map is initialized, the
            // tutorial is done, the initial intro campaign's first node is not complete, and the
            // account attribute is not true; a null attribute counts as not played.
            Func<bool> condition = ()
                => Initialized
                   && !InTutorial
                   && !PlayedNonTutorialCampaign
                   &&  account.Account.GetAttribute<bool?>(PhoenixAttributes.PlayedNonCampaignMode).Value != true;
            
            ConditionalLocalNotificationDefinition notificationDefinition = new ConditionalLocalNotificationDefinition(
                NotificationID.FinishCampaign,
                condition,
                null,
                "notifications.local.finishcampaign",
                TimeSpan.FromDays(1));
            
            // The definition is registered once here; the update coroutines later ask the
            // notification provider to re-check it after each data change.
            Finder.FindOrThrow<PhoenixNotificationProvider>().AddLocalNotificationDefinition(notificationDefinition);
        }

        private void OnDestroy()
        {
            // Start may not have run, in which case there are no listeners to remove.
            if (session != null)
            {
                session.RemoveListener<MicroCampaignStatus>(handleCampaignStatus);
                session.RemoveListener<AccountPropertiesUpdated>(handleAccountUpdate);
            }       
        }

        public void Request()
        {
            session.WriteSimpleMessage("MicroCampaignGetStatus");
        }
        
        /// <summary>
        /// Used to reconstruct the advanced campaign context using the data we have available for the
        /// match that just ended.
        /// </summary>
        public void ReconstructCampaignContext(SolitaireID currentGameSolitaireID)
        {
            // Searches every campaign, chapter and node in order and stops at the first node whose
            // solitaire id matches; the chapter loop index becomes LastPlayedChapter.
            foreach (KeyValuePair<CampaignID, DataComposition> pair in All)
            {
                AdvancedCampaignNodeData chapters = pair.Value.GetOne<AdvancedCampaignNodeData>();
               
                for (int i = 0; i < chapters.ChapterCount; i++)
                {
                    foreach (DataComposition node in chapters.GetNodesForChapter(i))
                    {
                        if (node.GetOne<NodeData>().SolitaireID == currentGameSolitaireID)
                        {
                            // The context is created for the owning campaign, then fetched by name
                            // so the chapter and node of the match can be stored on it.
                            CommandUtil.Execute(new CreateAdvancedCampaignContext(pair.Key));
                            AdvancedCampaignContext createdContext =
                                ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>(
                                    "AdvancedCampaignContext");
                            
                            createdContext.LastPlayedChapter = i;
                            createdContext.LastPlayedNode = node;

                            return;
                        }
                    }
                }
            }
            
            // Reached only when no node in any campaign carries that solitaire id; no context is
            // created.
            Debug.LogWarningFormat("Failed to reconstruct campaign context using solitaire id {0}.", currentGameSolitaireID);
        }

        private void handleCampaignStatus(MicroCampaignStatus msg)
        {
            // Work is deferred to a coroutine so the message can be handled before archetype data
            // has finished loading.
            StartCoroutine(updateNodeDataFromMessage(msg));
        }
        
        private void handleAccountUpdate(AccountPropertiesUpdated msg)
        {
            StartCoroutine(updateProgressFromMessage(msg));
        }

        private IEnumerator updateNodeDataFromMessage(MicroCampaignStatus msg)
        {
            while (!Initialized) // Wait until we've properly initialized all archetype data first.
            {
                yield return null;
            }

            foreach (MicroCampaignDisplayNodeData displayData in msg.Nodes)
            {
                // The override parent attribute takes precedence; the regular parent attribute is
                // used only when the override resolves to null.
                CampaignID parent = displayData.Attributes.GetAttribute<CampaignID>(PhoenixAttributes.OverrideMicroCampaignParent).Value ?? displayData.Attributes.GetAttribute<CampaignID>(PhoenixAttributes.MicroCampaignParent).Value;
                if (parent == null)
                {
                    Debug.LogError("Encountered node with no parent campaign id when processing campaign data from server.");
                    continue;
                }
                
                DataComposition campaign;
                // Nodes whose parent is not in the map, such as puzzle campaigns left out at
                // initialization, are dropped without an error.
                if (!writableAll.TryGetValue(parent, out campaign))
                {
                    continue;
                }
                
                AdvancedCampaignNodeData nodeData = campaign.GetOne<AdvancedCampaignNodeData>();
                // Removing a matching node before adding keeps a node that is sent again from
                // being listed twice, as far as RemoveMatchingNode finds the earlier copy.
                nodeData.RemoveMatchingNode(displayData);
                nodeData.AddNode(displayData);
            }
            
            // Progress is recomputed after all nodes are in place, using the completed-campaign
            // list currently stored on the account.
            determineCampaignProgress(writableAll, account.Account.GetAttribute<CampaignID[]>(PhoenixAttributes.CompletedMicroCampaigns).Value);
            updateData(writableAll);
            
            Finder.FindOrThrow<PhoenixNotificationProvider>().CheckNotificationForScheduling(NotificationID.FinishCampaign);
        }

        private IEnumerator updateProgressFromMessage(AccountPropertiesUpdated msg)
        {
            // Read before waiting, so an update that does not carry the completed list ends the
            // coroutine at once without touching the map.
            CampaignID[] completedCampaigns = msg.Attributes.GetAttribute<CampaignID[]>(PhoenixAttributes.CompletedMicroCampaigns).Value;
            if (completedCampaigns == null)
            {
                yield break;
            }

            while (!Initialized) // Wait until after archetype parsing is complete.
            {
                yield return null;
            }

            // Unlike the node path, this uses the completed list from the message rather than the
            // account's stored attributes.
            determineCampaignProgress(writableAll, completedCampaigns);
            updateData(writableAll);
            
            Finder.FindOrThrow<PhoenixNotificationProvider>().CheckNotificationForScheduling(NotificationID.FinishCampaign);
        }

        private void updateData(IDictionary<CampaignID, DataComposition> campaignData)
        {
            // Callers pass writableAll itself, so iterating over a snapshot keeps the writes below
            // from changing the collection being enumerated.
            foreach (KeyValuePair<CampaignID, DataComposition> pair in campaignData.ToList())
            {
                writableAll[pair.Key] = pair.Value;
            }

            // Skipped once the flag is set; until then, any intro campaign that is missing, lacks
            // node data or has zero chapters leaves it false.
            if (!IntroCampaignDataInitialized)
            {
                foreach (CampaignID campaignID in IntroCampaignsIDs)
                {
                    AdvancedCampaignNodeData dataForChapter;
                    if (!All.ContainsKey(campaignID)
                        || !All[campaignID].TryGetOne(out dataForChapter)
                        || dataForChapter.ChapterCount == 0)
                    {
                        IntroCampaignDataInitialized = false;
                        return;
                    }
                }

                IntroCampaignDataInitialized = true;
            }
        }

        private IEnumerator initializeCampaignEntries()
        {
            Dictionary<CampaignID, DataComposition> campaignDictionary = new Dictionary<CampaignID, DataComposition>();
            
            // Campaign archetypes are read only after the archetype provider reports it is
            // initialized.
            while (!archetypes.Initialized)
            {
                yield return null;
            }
            
            // Keeps only archetypes that carry CampaignData and are not puzzle campaigns; entries
            // without CampaignData yield null and are filtered out.
            IEnumerable<CampaignData> campaigns = archetypes.All.Values
                .Select(a => a.TryGetOne<CampaignData>())
                .Where(a => a != null && !a.IsPuzzleCampaign);
            
            foreach (CampaignData campaign in campaigns)
            {
                CampaignID campaignID = campaign.CampaignID;
                if (campaignID == null)
                {
                    Debug.LogError("Encountered campaign archetype with an invalid campaign id.");
                    continue;
                }
                
                // The first archetype for an id wins; later duplicates are logged and ignored.
                if (campaignDictionary.ContainsKey(campaignID))
                {
                    Debug.LogErrorFormat("Encountered duplicate campaign archetypes with id {0}.", campaignID);
                    continue;
                }

                DataComposition composition = campaign.Composition;
                campaignDictionary.Add(campaignID, composition);
                
                // Each campaign starts with an empty node container that later status messages
                // fill; the archetype's own composition object is the one stored and extended.
                composition.Add(new AdvancedCampaignNodeData());
            }

            // Hands the finished dictionary to the base map provider; the message coroutines wait
            // on Initialized before touching writableAll.
            Initialize(campaignDictionary);
        }

        private void determineCampaignProgress(IDictionary<CampaignID, DataComposition> campaignDictionary, CampaignID[] completedCampaigns)
        {
            // Seen-campaign ids come from a single pipe-separated preference string.
            HashSet<string> openedCampaigns = 
                new HashSet<string>(Prefs.Instance.SeenCampaigns.Get().Get().Split('|'));
            
            CompletionAnimatedCampaigns = 
                new HashSet<string>(Prefs.Instance.SeenCampaignCompletions.Get().Get().Split('|'));

            // Both flags are reset so each pass reflects only the current data.
            HaveCampaignInProgress = false;
            HaveNewCampaignAvailable = false;
            
            bool found = false;
            
            foreach (KeyValuePair<CampaignID, DataComposition> pair in campaignDictionary)
            {
                CampaignProgressStatus status;
                AdvancedCampaignNodeData nodes = pair.Value.GetOne<AdvancedCampaignNodeData>();
                // Status precedence: no chapters, or incomplete with no available chapter, gives
                // Unstarted before the server's completed list is consulted. For example, 3
                // chapters with 1 completed and first available index -1 gives Unstarted.
                if (nodes.ChapterCount == 0 || (nodes.GetCompletedChapterCount() < nodes.ChapterCount && nodes.GetFirstAvailableChapterIndex() == -1))
                {
                    status = CampaignProgressStatus.Unstarted;
                }
                else if (nodes.GetCompletedChapterCount() == nodes.ChapterCount || (completedCampaigns != null && completedCampaigns.Contains(pair.Key)))
                {
                    status = CampaignProgressStatus.Completed;
                }                                       
                else
                {
                    status = CampaignProgressStatus.InProgress;
                }

                AdvancedCampaignProgressData progressData;
                // Progress data is added on the first pass and updated in place afterward, so
                // other holders of it see the new status.
                if (!pair.Value.TryGetOne(out progressData))
                {
                    progressData = new AdvancedCampaignProgressData(status);
                    pair.Value.Add(progressData);
                }
                else
                {
                    progressData.Status = status;
                }

                string campaignIdString = pair.Key.ToString();
                AdvancedCampaignAnimateCompletionData animateData;
                if (!pair.Value.TryGetOne(out animateData))
                {
                    // Animation data is created once per campaign; AnimateCompletion is set only
                    // to true here, never back to false.
                    animateData = new AdvancedCampaignAnimateCompletionData(campaignIdString);
                    pair.Value.Add(animateData);
                }

                if (progressData.Status == CampaignProgressStatus.Completed
                    &&  !CompletionAnimatedCampaigns.Contains(campaignIdString))
                {
                    animateData.AnimateCompletion = true;
                }

                // The final intro campaign forces a return to the landing scene while its first
                // available node is the stranger cinematic node.
                if (pair.Key == FinalIntroCampaignID)
                {
                    DataComposition fisrt =  pair.Value.GetOne<AdvancedCampaignNodeData>().GetFirstAvailableNode();
                    if (fisrt != null && fisrt.GetOne<NodeData>().Node == FirstStrangerCinematicNode)
                    {
                        // We need to transition back to the landing scene the first time we play the stranger campaign after the tutorial.
                        animateData.SceneForceTransition = PhxScenes.Landing;
                    }
                    else
                    {
                        animateData.SceneForceTransition = PhxScenes.NONE;
                    }
                }
                else if (pair.Key == InitialIntroCampaignID)
                {
                    // Runs only on the first pass that finds the initial intro campaign complete,
                    // because the landing-transition preference is set true afterward.
                    if (!Prefs.Instance.HasSeenLandingAutoTransition
                        && progressData.Status == CampaignProgressStatus.Completed)
                    {
                        // AnimateCompletion was already set above for this pass, so recording the
                        // id here affects only later passes.
                        CompletionAnimatedCampaigns.Add(pair.Key.ToString());
                        Prefs.Instance.SeenCampaignCompletions.Set(string.Join("|", CompletionAnimatedCampaigns.Select(a => a.ToString()).ToArray()));
                        
                        animateData.SceneForceTransition = PhxScenes.Landing;
                        
                        Prefs.Instance.HasSeenLandingAutoTransition.Set(true);  
                    }
                    else
                    {
                        animateData.SceneForceTransition = PhxScenes.NONE;
                    }
                }
                else
                {
                    animateData.SceneForceTransition = PhxScenes.NONE;
                }
                
                if (!HaveCampaignInProgress && progressData.Status == CampaignProgressStatus.InProgress)
                {
                    HaveCampaignInProgress = true;
                }

                // found stays true for the rest of the loop, so only campaigns enumerated at or
                // after the completed final intro campaign can mark a new campaign as available.
                if (pair.Key == FinalIntroCampaignID && status == CampaignProgressStatus.Completed)
                {
                    found = true;
                }

                // A campaign counts as new when found is set and its id is not in the
                // seen-campaigns preference.
                if (!HaveNewCampaignAvailable && found && !openedCampaigns.Contains(pair.Key.ToString()))
                {
                    HaveNewCampaignAvailable = true;
                }
            }
        }
    }
}
