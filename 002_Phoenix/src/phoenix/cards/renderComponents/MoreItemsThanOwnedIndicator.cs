/*
 * Shows an indicator on a deck editor stack when the stack holds more common or premium copies
 * than the player's collection owns. The version sums the stack's and the collection's versions,
 * so a change to either triggers a recheck. Free mana cards never show the indicator, and neither
 * does any card while the EventsContext game mode is Draft.
 */
using solnerex.core;
using solnerex.core.collection;
using phoenix.enums;

namespace phoenix.cards.renderComponents
{
   using phoenix.data.context;
   using phoenix.command;
   using UnityEngine;
   using phoenix.deckEditor;
   using phoenix.renderer.configData;

   internal sealed class MoreItemsThanOwnedIndicator : VersionedSubscriber<ArchetypeStack>
   {
      [SerializeField] private GameObject indicator;
      Collection collection;

      protected override void start()
      {
         collection = Finder.FindOrThrow<Collection>();
      }

      /// <summary>
      /// Adding the collection's version makes a collection change mark this subscriber dirty as
      /// well.
      /// </summary>
      protected override ulong version { get { return base.version + collection.Version; } }

      protected override void dirtyUpdate()
      {
         //Destroy self if indicator removed
         if (indicator == null)
         {
            Destroy(this);
            return;
         }

         int ownedCommon = 0;
         // An archetype missing from CardCounts counts as zero owned.
         if (collection.CardCounts.ContainsKey(model.CommonArchetype.ArchetypeID))
            ownedCommon = collection.CardCounts[model.CommonArchetype.ArchetypeID].Total;

         int ownedPremium = 0;
         // Premium ownership is looked up only when the stack has premium copies. Otherwise
         // ownedPremium stays 0, which is not less than a premium count of 0.
         if (model.PremiumCount > 0 && collection.CardCounts.ContainsKey(model.PremiumArchetype.ArchetypeID))
            ownedPremium = collection.CardCounts[model.PremiumArchetype.ArchetypeID].Total;

         // Example: 2 common copies with 1 owned shows the indicator; with 3 owned and no premium
         // copies it stays hidden.
         bool showIndicator=ownedCommon < model.CommonCount || ownedPremium < model.PremiumCount;
         if (showIndicator)
            showIndicator = !model.Archetype.CardTypeData.IsFreeMana; // never flag free mana as not owned

         if (showIndicator)
         {
            // If we are in a Draft do not show
            GameMode mode = phoenix.command.ContextObjectUtil.GetContextObjectByComponent<GameMode>("EventsContext");
            // The indicator is also shown when no GameMode is found in the context.
            showIndicator = mode == null || mode.Mode != GameModes.Draft;
         }

         indicator.SetActive(showIndicator);
      }
   }
}
