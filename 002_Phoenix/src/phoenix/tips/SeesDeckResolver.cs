/*
 * Gathers every attribute from the deck components of the tip data raised so far, and is met when
 * Data.AssertPredicate holds for them.
 */
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.tips.behaviours;
using solnerex.core.tips.resolvers;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.deck;

namespace phoenix.tips
{
	internal class SeesDeckResolver : BasicTipResolver
	{
		private readonly List<IAttribute> foundAttributes = new List<IAttribute>();

		public override bool Met()
		{
			// The list is reused across calls, so it is cleared first to drop attributes from
			// earlier checks.
			foundAttributes.Clear();
			bool flag = false;
			TipProvider tipProvider = Finder.FindOrThrow<TipProvider>();
			IEnumerable<IEnumerable<IAttribute>> enumerable =
				(from tip in tipProvider.RaisedData
			 where tip.Has<DeckComponent>()
			 select (ReadOnlyAttributes)tip.GetOne<DeckComponent>()).Cast<IEnumerable<IAttribute>>();
			foreach (IEnumerable<IAttribute> current in enumerable)
			{
				foundAttributes.AddRange(current);
			}
			// With no deck data raised, the predicate is not evaluated and Met is false.
			if (foundAttributes.Count > 0)
			{
				flag = Data.AssertPredicate(foundAttributes);
			}
			return flag;
		}
	}
}
