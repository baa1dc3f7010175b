/*
 * Keeps a map from currency type to amount for a tournament's run entry fees. It is filled from
 * Run.EntryFee at construction and can be rebuilt with UpdateEntryFeeLookup. Each currency string
 * is parsed as a CurrencyTypes name. A fee that cannot be parsed, or that repeats a currency
 * already added, is logged and skipped.
 */
namespace phoenix.tournament.data
{
    using System;
    using System.Collections.Generic;
    using solnerex.core.asynctournament;
    using solnerex.core.data.composition;
    using phoenix.commerce;
    using UnityEngine;

    /// <summary>
    /// Data composition which handles exposing a simple entry cost lookup for a given tournament.
    /// </summary>
    public class TournamentBuyInData : DataComponent
    {
        /// <summary>
        /// EntryFees returns this same instance, so callers see later rebuilds and can also change
        /// it.
        /// </summary>
        private Dictionary<CurrencyTypes, int> entryFees = new Dictionary<CurrencyTypes, int>();

        public TournamentBuyInData(AsyncTournamentDefinition tournamentDef)
        {
            UpdateEntryFeeLookup(tournamentDef);
        }

        public Dictionary<CurrencyTypes, int> EntryFees
        {
            get { return entryFees; }
        }

        /// <summary>
        /// Syncs the lookup table directly with an AsyncTournamentDefinition.
        /// </summary>
        /// <param name="tournamentDef">Tournament def.</param>
        public void UpdateEntryFeeLookup(AsyncTournamentDefinition tournamentDef)
        {
            // The map is cleared first, so a definition whose EntryFee is null leaves it empty
            // rather than stale.
            entryFees.Clear();
            
            if (tournamentDef.Run.EntryFee != null)
            {
                foreach (AsyncTournamentEntryFee fee in tournamentDef.Run.EntryFee)
                {                    
                    try
                    {
                        // Enum.Parse is case-sensitive here, and it also accepts numeric strings.
                        CurrencyTypes type = (CurrencyTypes)Enum.Parse(typeof(CurrencyTypes), fee.Currency);
                        // A second fee in the same currency makes Add throw. The catch below then
                        // logs it under the unparseable message, and the first amount is kept.
                        entryFees.Add(type, fee.amount);
                    }
                    catch (Exception)
                    {
                        Debug.LogErrorFormat("Encountered unparseable currency type {0} when handling tournament {1} entry fees.", fee.Currency, tournamentDef.ID);
                    }
                }
            }
        }
    }
}
