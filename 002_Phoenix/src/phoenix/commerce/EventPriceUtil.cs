/*
 * Looks up the entry price of a game mode by finding the archetype whose localized name key
 * matches that mode's ticket product, then reading its price attribute for the requested currency.
 */
using System;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.localization;
using phoenix.attributes;
using phoenix.enums;

namespace phoenix.commerce
{
	public static class EventPriceUtil
	{
		private const string DRAFT_ENTRY = "product.PvPDraftTicket.name";
		private const string FORGE_ENTRY = "product.ForgePvEDraftTicket.name";
		private const string GENERIC_ENTRY = "product.Ticket.name";

		/// <summary>
		/// Returns 0 for Gauntlet and None, throws for any mode without a ticket key, and returns
		/// -1 when no archetype has the key or its price list has no entry for the currency.
		/// </summary>
		public static int GetPrice(GameModes mode, CurrencyTypes currencyType)
		{
			if (mode == GameModes.Gauntlet || mode == GameModes.None)
				return 0;

			string findLabel = string.Empty;
			switch (mode)
			{
				case GameModes.Draft:
					findLabel = DRAFT_ENTRY;
					break;
				case GameModes.Forge:
					findLabel = FORGE_ENTRY;
					break;
				case GameModes.Event:
					findLabel = GENERIC_ENTRY;
					break;
				default:
					throw new InvalidOperationException("Can't handle price for mode " + mode);
			}

			Archetypes archetypes = Finder.FindOrThrow<Archetypes>();
			// A linear scan over every archetype; the first one whose Name attribute, cast to
			// string, equals the key decides the result.
			foreach (var archetype in archetypes.All)
			{
				IAttribute<LocalizableText> nameAttribute = archetype.Value.GetAttribute<LocalizableText>(PhoenixAttributes.Name);
				if ((string)nameAttribute.Value == findLabel)
				{
					IAttribute<int?>[] prices = archetype.Value.GetAttribute<IAttribute<int?>[]>(PhoenixAttributes.Price).Value;
					// Each price attribute's Name is compared with the integer value of the
					// currency enum, so the enum values must match the attribute names in the
					// data.
					IAttribute<int?> price = prices.FirstOrDefault(x => x.Name == (int)currencyType);
					return price != null ? price.Value.Value : -1;
				}
			}
			return -1;
		}
	}
}
