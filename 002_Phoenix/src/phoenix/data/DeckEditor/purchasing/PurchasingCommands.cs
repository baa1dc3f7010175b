/*
 * Builds the request for singles prices as a dictionary whose name entry holds the command name,
 * returned as a plain object.
 */
using System;
using System.Collections.Generic;

namespace phoenix.data.DeckEditor.purchasing
{
    public static class PurchasingCommands
    {
        public static object PhoenixRequestSinglesPrices()
        {
            Dictionary<String, Object> defaultMap = new Dictionary<string, object>();
            defaultMap["name"] = "PhoenixRequestSinglesPrices";
            return defaultMap;
        }
    }
}
