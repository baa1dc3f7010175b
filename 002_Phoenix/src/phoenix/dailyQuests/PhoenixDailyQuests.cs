/*
 * Tracks the player's daily quests for the UI. It raises DisplayQuests and bumps Version when the
 * server sends a new or changed quest list, keeps the IDs of quests the player has seen in a
 * preference string joined with '|', and asks the server for reroll availability on demand. Start
 * looks up the achievement, status, account and session providers and subscribes to
 * account-property and achievement-completed messages. It then waits for the campaign provider to
 * initialize before making it the Model, and registers a lazy theme-deck local notification.
 * cachedQuests is shared by the update handler, the completion handler and the notification's
 * enabled check.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.dailyQuests;
using solnerex.core.data.@async;
using solnerex.core.achievements.status;
using solnerex.core.attributes;
using solnerex.core.session;
using solnerex.core.account;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using solnerex.core.matchmaking;
using solnerex.core.settings.playerPrefs.definitions;
using solnerex.core.localization;
using solnerex.core.wargServer;
using phoenix.attributes;
using phoenix.advancedCampaign;
using phoenix.data;
using phoenix.enums;
using phoenix.notifications;
using phoenix.preferences;
using phoenix.util;
using solnerex.core.account.messages.incoming;
using phoenix.network;
using solnerex.core.achievements.messages.incoming;


namespace phoenix.dailyQuests{

    [RequireComponent(typeof(Achievements))]
    [RequireComponent(typeof(AchievementStatuses))]
    public class PhoenixDailyQuests: VersionedView<AdvancedCampaignProvider>, IAsyncData, IVersionedModel {

        private Achievements achievements;
        private AchievementStatuses statuses;
        /// <summary>
        /// Number of daily quest slots; the theme-deck notification is enabled only while fewer
        /// quests than this are cached.
        /// </summary>
        private const int MAX_QUESTS = 3;
        private SessionProvider session;
        private AccountProvider accountProvider;
        /// <summary>
        /// Set by new or changed quests and by incomplete intro campaigns; only OnQuestsDisplayed
        /// clears it.
        /// </summary>
        public bool DisplayQuests {get; private set;}
        /// <summary>
        /// Grows by one for each changed quest and by one for each cached quest whenever a
        /// non-empty quest list arrives.
        /// </summary>
        public ulong Version {get; private set;}
        private RerollTime rerollTimeMessage;

        /// <summary>
        /// Last non-empty quest list received, used to tell which incoming IDs are new.
        /// </summary>
        private MutableAttribute<AchievementID[]> CurrentDailyQuestsCachedAttribute;
        /// <summary>
        /// Maps each current quest ID to its status version at the time the list arrived; completed
        /// daily quests are removed from it.
        /// </summary>
        private readonly Dictionary<AchievementID, ulong> cachedQuests = new Dictionary<AchievementID, ulong>();

        public bool FirstRenderOfQuests=true;

        public static PhoenixDailyQuests Find() {
            return Finder.FindOrThrow<PhoenixDailyQuests>();
        }

        public void OnQuestsDisplayed()
        {
            DisplayQuests = false;
        }

        protected override void Start () {
            base.Start();
            achievements=Achievements.Find();
            statuses=AchievementStatuses.Find();
            accountProvider = AccountProvider.Find();
            // The providers are found before subscribing because the handlers read them as soon as
            // messages arrive.
            session = Finder.FindOrThrow<SessionProvider>();
            session.AddListener<AccountPropertiesUpdated>(accountUpdated);
            session.AddListener<AchievementCompleted>(onCompleted);
            StartCoroutine(setModelOnInit());
            registerThemeDeckNotification();
        }

        private void OnDestroy()
        {
            // session is null if Start never ran, and in that case nothing is unsubscribed.
            if (session != null)
            {
                session.RemoveListener<AccountPropertiesUpdated>(accountUpdated);
                session.RemoveListener<AchievementCompleted>(onCompleted);
            }
        }
        
        /// <summary>
        /// Polls every frame until the campaign provider reports Initialized, so Model stays unset
        /// until then.
        /// </summary>
        private IEnumerator setModelOnInit() {
            AdvancedCampaignProvider campaign = Finder.FindOrThrow<AdvancedCampaignProvider>();
            while(!campaign.Initialized) {
                yield return null;
            }
            Model = campaign;
        }

        /// <summary>
        /// Requests data from all three providers; Initialized turns true only after every one of
        /// them has loaded.
        /// </summary>
        void IAsyncData.Request() {
            achievements.Request();
            statuses.Request();
            accountProvider.Request();
        }

        public bool Initialized {
            get { return achievements.Initialized && statuses.Initialized && accountProvider.Initialized; }
        }

        private void registerThemeDeckNotification()
        {
            // The notification provider evaluates this lazily, and all four conditions must hold.
            Func<bool> enabled = () =>
                this.cachedQuests.Count < MAX_QUESTS && //There is a vacant spot for the theme deck
                accountProvider.Initialized && //Data is loaded
                accountProvider.Account.GetOne<ThemeDeckData>().NextThemeDeckAchievementID != null && //There is a theme deck available
                accountProvider.Account.GetAttribute<string>(PhoenixAttributes.ScreenName).Value != null; //Name is set

            Func<LocalizedString> title = () => null; //Use the default title
            // The body inserts the player's screen name, which the enabled check requires to be
            // set.
            Func<LocalizedString> body = () => new LocalizedString("notifications.local.themedeck", accountProvider.Account.GetAttribute<string>(PhoenixAttributes.ScreenName).Value);
            Func<DateTime> time = () => {
                ThemeDeckData data = accountProvider.Account.GetOne<ThemeDeckData>();
                // The remaining time is measured against server time and then applied to the local
                // clock.
                TimeSpan timeUntilNextTheme = data.NextThemeDeckGrantTime - session.Session.ServerTimeNow();
                
                // If the time is in the past, we want to set a minimum time of NOW
                if (timeUntilNextTheme.TotalMinutes < 0) {
                    timeUntilNextTheme = new TimeSpan(0, 0, 0);
                }
                
                DateTime nextThemeDeckDate = DateTime.Now.Add(timeUntilNextTheme);
                
                // WARG time is in PST, so subtract that -8 hours
                WargTime nowPST = session.Session.ServerTimeNow().AddHours(-8);
                WargTime nextThemeDeckDatePST = nowPST.AddTimeSpan(timeUntilNextTheme);
                // If the time would occur later in the SAME day locally, set the new date as 11:59 PM on that day.
                if (nowPST.Month == nextThemeDeckDatePST.Month && nowPST.Day == nextThemeDeckDatePST.Day) {
                    nextThemeDeckDate = nextThemeDeckDate.AddHours(23 - nextThemeDeckDatePST.Hour);
                    nextThemeDeckDate = nextThemeDeckDate.AddMinutes(59 - nextThemeDeckDatePST.Minute + 1);
                }
                
                return nextThemeDeckDate;
            };

            LazyLocalNotificationDefinition themeDeckNotification = new LazyLocalNotificationDefinition(NotificationID.ThemeDeck, enabled, title, body, time);

            Finder.FindOrThrow<PhoenixNotificationProvider>().AddLocalNotificationDefinition(themeDeckNotification);
        }

        /// <summary>
        /// We want to display the daily quests component if new daily
        /// quests are given from the server.
        /// </summary>
        /// <param name="accountUpdatedMsg">Account updated.</param>
        private void accountUpdated(AccountPropertiesUpdated accountUpdatedMsg) {

            // Messages that do not touch the current daily quests only recheck the theme-deck
            // notification.
            bool test = false;
            foreach (var attr in accountUpdatedMsg.Attributes) {
                if (attr.Name == PhoenixAttributes.CurrentDailyQuests.Key) {
                    test = true;
                    break;
                }
            }

            if (!test)
            {
                Finder.FindOrThrow<PhoenixNotificationProvider>().CheckNotificationForScheduling(NotificationID.ThemeDeck);
                return;
            }

            MutableAttribute<AchievementID[]> attr2 = accountUpdatedMsg.Attributes.GetAttribute<AchievementID[]>(PhoenixAttributes.CurrentDailyQuests);
            // A null or empty list leaves DisplayQuests, Version and the cache untouched.
            if (attr2.Value != null && attr2.Value.Length > 0) {

                // When no earlier list exists, every incoming list counts as new.
                if (this.CurrentDailyQuestsCachedAttribute != null) {
                    foreach (AchievementID achievementID in attr2.Value) 
                    {
                        // A quest counts as changed if it was missing from the previous list or
                        // the cache, has no daily-quest status, or its status version differs from
                        // the cached one. A quest missing from statuses is logged and still
                        // flagged.
                        if (!this.CurrentDailyQuestsCachedAttribute.Value.Contains(achievementID) || !this.cachedQuests.ContainsKey(achievementID) || !All.ContainsKey(achievementID) || this.cachedQuests[achievementID] != All[achievementID].Version ) {
                            if( !this.statuses.All.ContainsKey(achievementID))
                            {
                                Debug.LogError("Can't find achievementID: "+achievementID);   
                            }
                            DisplayQuests = true;
                            Version++;

                        }

                    }
                } else {
                    DisplayQuests = true;
                    Version++;
                }

                CurrentDailyQuestsCachedAttribute = attr2;
                cachedQuests.Clear();

                // Quests without a status are cached with version 0. Duplicate IDs in the list
                // make ToDictionary throw.
                Dictionary<AchievementID, ulong> achievementIdUlongDictionary = CurrentDailyQuestsCachedAttribute.Value.ToDictionary(item => item, item => All.ContainsKey(item) ? All[item].Version : 0);
                foreach (KeyValuePair<AchievementID, ulong> idVersion in achievementIdUlongDictionary)
                {
                    cachedQuests.Add(idVersion.Key, idVersion.Value);
                    Version++;
                }
            }
            
            Finder.FindOrThrow<PhoenixNotificationProvider>().CheckNotificationForScheduling(NotificationID.ThemeDeck);
        }

        private void onCompleted(AchievementCompleted msg)
        {

            ReadOnlyAttribute<bool?> isDaily = msg.Achievement?.Attributes.GetAttribute<bool?>(PhoenixAttributes.DailyQuest);
            // A null achievement or attribute skips the removal, while an attribute whose value is
            // null counts as daily. Dropping the quest frees a slot for the theme-deck
            // notification.
            if (isDaily != null && (isDaily.Value ?? true))
            {
                cachedQuests.Remove(msg.Achievement.AchievementID);
                Finder.FindOrThrow<PhoenixNotificationProvider>().CheckNotificationForScheduling(NotificationID.ThemeDeck);
            }
        }

        /// <summary>
        /// Raises DisplayQuests while intro campaigns are incomplete and never lowers it.
        /// </summary>
        protected override void dirtyUpdate () {
            if (!DisplayQuests) {

                if (!Model.IntroCampaignsComplete) {
                    DisplayQuests = true;
                }
            }
        }

        public IDictionary<AchievementID, AchievementStatus> All {
            // Null until the account provider has initialized.
            get { return accountProvider.Initialized ? accountProvider.Account.GetOne<DailyQuests>().All : null; }
        }

        public IDictionary<AchievementID, AchievementStatus> AllNew {
            // Quests whose ID string is not found in the observed-quests preference.
            get { return SOLNEREXLinq.Where(All, quest => !HasPlayerEverObservedQuest(quest.Key)); }
        }

        public bool HasPlayerEverObservedQuest(AchievementID questID) {
            return getIDsForQuestsPlayerHasObserved().Contains(questID.ToString());
        }

        private string[] getIDsForQuestsPlayerHasObserved() {
            // IDs are stored as one string joined with '|'; an empty string splits into a single
            // empty entry.
            string ids = Prefs.Instance.ObservedQuests.Get().Get();
            return ids.Split('|');
        }

        public void OnPlayerObservedQuest(AchievementID questID) {
            addIDForQuestPlayerHasObserved(questID);
        }

        private void addIDForQuestPlayerHasObserved(AchievementID questID) {
            string[] ids = getIDsForQuestsPlayerHasObserved();

            //Filter out IDs for quests that are complete and/or no longer in the player's list of quests
            IEnumerable<string> currentQuests = All.Select(x => x.Key.ToString());
            // Example: a stored value of 'A|B|X' with current quests A and B becomes 'A|B|C' when
            // C is observed, so X is dropped. The new ID is appended even if it is already stored.
            ids = ids.Where(x => currentQuests.Contains(x)).ToArray();
            
            //Add quest ID
            string[] result = new string[ids.Length + 1];
            ids.CopyTo(result, 0);
            result[ids.Length] = questID.ToString();

            //Save
            string option = string.Join("|", result);
            Prefs.Instance.ObservedQuests.Set(option);
        }

        public bool CanReroll
        {
            get
            {
                // False until UpdateRerollTime receives a reply, and false again while a new
                // request is pending.
                return rerollTimeMessage != null && rerollTimeMessage.Available;
            }
        }

        /// <summary>
        /// Coroutine that clears the last reply, subscribes, sends GetRerollTime, yields each frame
        /// until a RerollTime message sets the field, and then unsubscribes. Callers should yield
        /// on it before reading CanReroll.
        /// </summary>
        public IEnumerator UpdateRerollTime() {
            rerollTimeMessage =  null;
            session.AddListener<RerollTime>(RecievedRerollTime);
            session.Write(new GetRerollTime());
            while(rerollTimeMessage == null)
                yield return null;
            session.RemoveListener<RerollTime>(RecievedRerollTime);
        }

        private void RecievedRerollTime(RerollTime msg)
        {
            rerollTimeMessage = msg;
        }
    }
}
