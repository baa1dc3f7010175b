/*
 * Orders keyword and game term names by a fixed rank and can be used as a Comparison<string>; for
 * example Sort of Killer and Lifesteal compares 3 with 5 and returns a negative value.
 */
using phoenix.deckEditor;
using System;
using System.Collections.Generic;

namespace phoenix.data.Cards
{
	public static class KeywordAndGameTermSortOrder
	{
		private static Dictionary<string, int> keywordSortOrder;

		public static int Sort(string a, string b)
		{
			int asv = sortValue(a);
			int bsv = sortValue(b);

			return asv.CompareTo(bsv);
		}

		private static int sortValue(string term)
		{
			switch (term)
			{
				case "Unblockable":
					return 1;
				case "Quickdraw":
					return 2;
				case "Killer":
					return 3;
				case "Overwhelm":
					return 4;
				case "Lifesteal":
					return 5;
				case "Endurance":
					return 6;
				case "Warcry":
					return 7;
				case "Entomb":
					return 8;
				case "Revenge":
					return 9;
				case "Deadly":
					return 10;
				case "DoubleDamage":
					return 11;
				// Unknown terms share rank 1 with Unblockable, so they compare as equal to it.
				default:
					return 1;
			}
		}
	}
}
