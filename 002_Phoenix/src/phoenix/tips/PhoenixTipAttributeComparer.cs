/*
 * Decides whether a tip's attribute predicate matches a set of attributes. The constructor maps
 * each supported attribute key to a checker. Compare takes the attributes whose name equals the
 * mask key and returns true as soon as that key's checker accepts one. The value-list checkers
 * succeed on any overlap between the mask values and the attribute's values, not on all of them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.tips.data;
using solnerex.core.tips.network.jsonTypes;
using phoenix.attributes;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.deck;

namespace phoenix.tips
{
	internal class PhoenixTipAttributeComparer : ITipAttributeComparer
	{
		/// <summary>
		/// Keyed by attribute key and only assigned in the constructor, so the set of supported
		/// keys is fixed per instance.
		/// </summary>
		private ReadOnlyDictionary<int, Func<IAttribute, AttributeMask, bool>> qualifiers;

		public PhoenixTipAttributeComparer()
		{
			Dictionary<int, Func<IAttribute, AttributeMask, bool>> dictionary = new Dictionary<int, Func<IAttribute, AttributeMask, bool>>();
			dictionary.Add(PhoenixAttributes.KeywordList.Key, new Func<IAttribute, AttributeMask, bool>(checkKeywords));
			dictionary.Add(PhoenixAttributes.ArchID.Key, new Func<IAttribute, AttributeMask, bool>(checkArchetypes));
			dictionary.Add(PhoenixAttributes.SubtypeList.Key, new Func<IAttribute, AttributeMask, bool>(checkSubtypes));
			dictionary.Add(PhoenixAttributes.IsPremium.Key, new Func<IAttribute, AttributeMask, bool>(checkFlagAttribute));
			dictionary.Add(PhoenixAttributes.DeckDefinitionID.Key, new Func<IAttribute, AttributeMask, bool>(checkDeckDefinition));
			dictionary.Add(PhoenixAttributes.KeywordsAndGameTermsHanger.Key, new Func<IAttribute, AttributeMask, bool>(checkGameTerms));
			this.qualifiers = new ReadOnlyDictionary<int, Func<IAttribute, AttributeMask, bool>>(dictionary);
		}

		public bool Compare(IEnumerable<IAttribute> attributes, AttributePredicate predicate)
		{
			// Attribute Name is compared directly with the mask key, the same key used below to
			// find the checker.
			IEnumerable<IAttribute> source = from attr in attributes
			where attr.Name == predicate.attributeMask.key
			select attr;
			bool result = false;
			foreach (IAttribute current in source)
			{
				Func<IAttribute, AttributeMask, bool> func;
				// A key with no registered checker never matches, so Compare returns false even
				// when attributes with that name exist.
				if (this.qualifiers.TryGetValue(predicate.attributeMask.key, out func))
				{
					if (func.Invoke(current, predicate.attributeMask))
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}

		private static bool checkKeywords(IAttribute attribute, AttributeMask attributeMask)
		{
			bool result = false;
			Keywords[] array = attribute.Value as Keywords[];
			if (array != null && array.Length > 0)
			{
				Keywords keywords;
				// Mask strings that do not parse as Keywords are skipped; one unparseable entry
				// alongside one present keyword still gives true.
				result = attributeMask.values.Any((string attr) => EnumUtil.TryParse<Keywords>(attr, out keywords) && ((IEnumerable<Keywords>)array).Contains(keywords));
			}
			return result;
		}

		private static bool checkArchetypes(IAttribute attribute, AttributeMask attributeMask)
		{
			bool result = false;
			ArchetypeID archetypeID = attribute.Value as ArchetypeID;
			if (archetypeID != null)
			{
				// Each mask string is turned into an ArchetypeID and compared with the attribute's
				// value using ==.
				result = attributeMask.values.Any((string attr) => archetypeID == new ArchetypeID(attr));
			}
			return result;
		}

		private static bool checkSubtypes(IAttribute attribute, AttributeMask attributeMask)
		{
			bool result = false;
			Subtypes[] array = attribute.Value as Subtypes[];
			if (array != null && array.Length > 0)
			{
				Subtypes subtypes;
				result = attributeMask.values.Any((string attr) => EnumUtil.TryParse<Subtypes>(attr, out subtypes) && ((IEnumerable<Subtypes>)array).Contains(subtypes));
			}
			return result;
		}

		private static bool checkFlagAttribute(IAttribute attribute, AttributeMask attributeMask)
		{
			bool result = false;
			// The mask values are not consulted: a true value matches, while false, null or a
			// non-boolean value does not.
			bool? flag = attribute.Value as bool?;
			result = (flag != null && flag.Value);
			return result;
		}

		private static bool checkDeckDefinition(IAttribute attribute, AttributeMask attributeMask)
		{
			bool result = false;
			DeckID deckID = attribute.Value as DeckID;
			if (deckID != null)
			{
				result = attributeMask.values.Any((string attr) => deckID == new DeckID(attr));
			}
			return result;
		}

		private static bool checkGameTerms(IAttribute attribute, AttributeMask attributeMask)
		{
			string[] array = attribute.Value as string[];
			// Exact string equality; unlike the enum checkers, an empty array passes the null
			// check but can never match.
			return array != null && attributeMask.values.Any((string a) => ((IEnumerable<string>)array).Contains(a));
		}
	}
}
