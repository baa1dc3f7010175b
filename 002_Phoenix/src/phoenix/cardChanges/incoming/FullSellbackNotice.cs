/*
 * Deserialized notification payload that carries the affected archetypes from its JSON
 * "archetypes" array.
 */
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.cardChanges.incoming {
    [SolnerexJsonMessage(false)]
    // ReSharper disable once ClassNeverInstantiated.Global
    public class FullSellbackNotice : NetworkNotificationMessage {
        [JsonName("archetypes")] public Archetype[] Archetypes;
    }
}
