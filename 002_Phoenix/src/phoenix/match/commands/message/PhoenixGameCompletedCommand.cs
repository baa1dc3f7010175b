/*
 * Handles the game-completed notification as a coroutine that first waits until no match is in
 * progress. If the player is off the Playmat, it may log and then stops. Otherwise it runs the
 * async providers command and triggers quest toasts, the weekly card update, achievement toasts
 * and the rank-up display. The notification is acknowledged here only when it has no normal
 * presentable rewards.
 */
using solnerex.core.commands;
using phoenix.match.notifications;
using System;
using System.Collections;
using phoenix.login.commands;
using phoenix.rewards.commands;
using phoenix.login;
using UnityEngine;
using solnerex.core.notifications;
using phoenix.league.commands;
using phoenix.demoMode;
using phoenix.rewards;
using System.Linq;
using System.Collections.Generic;
using phoenix.data;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.util;

using phoenix.achievements.messages;
using phoenix.dailyQuests;
using phoenix.dailyQuests.weeklyQuests;
using phoenix.cards;
using phoenix.match.messages;

namespace phoenix.match.commands.message
{
    public class PhoenixGameCompletedCommand : Command
    {
        private readonly PhoenixGameCompleted message;

        public PhoenixGameCompletedCommand(PhoenixGameCompleted message)
        {
            // A null message is rejected up front so execute can read its fields without checks.
            if(message == null)
            {
                throw new ArgumentNullException("message");
            }
            this.message = message;
        }

        protected override IEnumerator execute()
        {
            // base currentMatch only counts the current player being in the match.
            // a observing personal logs in later, they will also be considered to be in match since it's a set at login, 
            // but not considered to be 'observing' anymore.
            // A this time you actually want to know if any player is still in game so we don't
            // process the rewards in the middle of a game.
            CurrentMatch currentMatch = Finder.FindOrThrow<CurrentMatch>();
            // Re-checks after each yield until InMatch turns false; if it never does, the command
            // never proceeds.
            while (currentMatch.InMatch)
            {
                yield return null;
            }

            PhxScenes activeScene = PhxScenesUtil.GetCurrentPhxScene();

            if (activeScene != PhxScenes.Playmat)
            {
                // The set removes duplicate result strings so the log lists each result once.
                HashSet<string> resultsSet = new HashSet<string>();
                foreach(KeyValuePair<AccountID, string> kv in message.GameResults)
                {
                    resultsSet.Add(kv.Value);
                }

                // Login, Reconnect and observing cases exit quietly; any other scene logs an error
                // first.
                if (activeScene != PhxScenes.Login && activeScene != PhxScenes.Reconnect && !currentMatch.IsObserving)
                {
                    Debug.LogErrorFormat("Received PhoenixGameCompleted for GameID: {0} when not on the Playmat. GameType: {1}, Timestamp: {2}"+
                                        " on scene {3} with results {4}",
                         message.gameID, message.GameType, message.Timestamp, PhxScenesUtil.GetCurrentPhxScene(), solnerex.core.util.StringUtil.JoinString(resultsSet, ", "));
                }
                yield break;
            }
            
            // This is the only command yielded on; the toast, weekly card and rank-up steps below
            // are started without waiting.
            yield return CommandUtil.Execute(PhoenixAsyncProviders.GetAsync());

            // Only CreateGame and QuestCompleted deltas produce quest toasts; the full delta list
            // still goes to ShowAchievementToast.
            IEnumerable<AchievementDelta> dailyQuestDelta = message.AchievementDeltas.Where(
                delta => delta.DeltaType == AchievementDeltaType.CreateGame || delta.DeltaType == AchievementDeltaType.QuestCompleted);

            foreach (AchievementDelta delta in dailyQuestDelta)
            {
                CommandUtil.Execute(new ToastQuestCompletion(delta.achievementID));
            }


            if(message.WeeklyCardDelta != null)
            {
                // The weekly card is updated before the same progress is queued in
                // ProgressedQuests.
                Finder.FindOrThrow<WeeklyCardProvider>().UpdateWeeklyCard(message.WeeklyCardDelta);
                Finder.FindOrThrow<ProgressedQuests>().Enqueue(message.WeeklyCardDelta);   
            }

            CommandUtil.Execute(new ShowAchievementToast(message.AchievementDeltas));

            CommandUtil.Execute(new ShowRankUp(message.gameID));

            // When the message has presentable rewards, this command leaves it unacknowledged.
            if(!message.HasNormalPresentableRewards())
            {
                Finder.FindOrThrow<Notifications>().Acknowledge(message);
            }

            // Reached only on the Playmat path, after all steps above.
            DemoMode.AutoPopRegistration = true;
        }
    }
}
