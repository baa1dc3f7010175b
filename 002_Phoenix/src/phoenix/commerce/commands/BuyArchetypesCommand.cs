/*
 * Sends one purchase request for a set of archetype counts, together with the unit buy price the
 * pricing provider quotes for each archetype, and finishes right after writing without waiting for
 * any reply.
 */
using solnerex.core.commands;
using solnerex.core;
using solnerex.core.session;
using System.Collections.Generic;
using phoenix.commerce.messages;
using System.Collections;
using solnerex.core.archetypes;

namespace phoenix.commerce.commands
{
    public class BuyArchetypesCommand : Command
    {
        private readonly Dictionary<ArchetypeID, int> archsToBuy;

        public BuyArchetypesCommand(Dictionary<ArchetypeID, int> archsToBuy)
        {
            // Keeps the caller's dictionary itself, so changes made to it before execute runs
            // change what is bought.
            this.archsToBuy = archsToBuy;
        }

        public BuyArchetypesCommand(ArchetypeID archetypeID)
            : this(new Dictionary<ArchetypeID, int>{ {archetypeID, 1}})
        {
        }

        protected override IEnumerator execute()
        {
            var pricingProvider = Finder.FindOrThrow<SinglesPricingProvider>();

            var expectedCosts = new Dictionary<ArchetypeID, int>();

            foreach(var archPair in archsToBuy)
            {
                // The price is per archetype, not multiplied by the count: buying {A: 3} sends A's
                // single-card price.
                expectedCosts[archPair.Key] = pricingProvider.GetBuyPrice(archPair.Key);
            }

            var session = Finder.FindOrThrow<SessionProvider>();
            session.Write(Outgoing.PurchaseArchetypes(archsToBuy, expectedCosts));

            yield break;
        }
    }
}
