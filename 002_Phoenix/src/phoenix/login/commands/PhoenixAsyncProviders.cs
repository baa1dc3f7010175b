using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.async;
using solnerex.core.notifications;
using solnerex.core.switchboard;
using phoenix.dailyQuests;
using solnerex.core;
using UnityEngine;

namespace phoenix.login.commands
{
   /// <summary>
   /// Picks which providers login waits on: a small set that must finish first, then the account
   /// data reloaded after each game.
   /// </summary>
   public static class PhoenixAsyncProviders
   {
      /// <summary>
      /// Yields the initial async data collection that must load
      /// prior to any other operations. This collection consists
      /// of core service providers that must initialize first in
      /// order to determine how to proceed with the login process.
      ///
      /// Notifications are critical pathway in the beginning of the
      /// game because crafting valid join requests requires features.
      /// </summary>
      /// <returns>notifications.</returns>
      internal static LoadAsyncData GetPriorityAsyncData()
      {
         var providersToWaitOn = new List<IAsyncData> {
            Finder.FindOrThrow<Notifications>(),
            Finder.FindOrThrow<FeatureSwitchboard>(),
            Finder.FindOrThrow<PhoenixDailyQuests>(),
         };

         // Already-initialized providers are dropped so only unfinished ones are waited on. Where
         // is deferred, so Initialized is read when the sequence is enumerated, not here.
         var trueAsyncProviders = providersToWaitOn.Where(x => !x.Initialized);

         return new LoadAsyncData(trueAsyncProviders);
      }

      /// The account's data that loads after login, and again after a game.
      internal static LoadAsyncData GetAsync()
      {
         // Unlike the priority set, nothing here is filtered by Initialized. Every provider is
         // passed each time this runs, after login and after each game.
         return new LoadAsyncData(new List<IAsyncData> {
            Finder.FindOrThrow<solnerex.core.collection.Collection>(),
            Finder.FindOrThrow<solnerex.core.commerce.WalletProvider>(),
            Finder.FindOrThrow<phoenix.commerce.ProductProvider>(),
            Finder.FindOrThrow<phoenix.commerce.SinglesPricingProvider>(),
            Finder.FindOrThrow<phoenix.data.league.LeagueProvider>(),
            Finder.FindOrThrow<phoenix.advancedCampaign.AdvancedCampaignProvider>(),
            Finder.FindOrThrow<phoenix.data.sets.SetFiltersProvider>(),
            Finder.FindOrThrow<phoenix.commerce.SellAllDataProvider>(),
            Finder.FindOrThrow<phoenix.dailyQuests.weeklyQuests.WeeklyCardProvider>(),
            Finder.FindOrThrow<phoenix.Draft.DraftManifest>(),
         });
      }
   }
}
