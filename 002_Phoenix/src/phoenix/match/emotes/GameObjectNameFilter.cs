/*
 * Matches a press whose down hit is on a GameObject whose name starts with GameObjectName,
 * compared ordinally.
 */
using UnityEngine;
using solnerex.core.input;
using System;


namespace phoenix.match.emotes {
    public class GameObjectNameFilter : PressFilter {
        public string GameObjectName;

        public override bool Matches(Press item) {
            return item.Down.Hit != null && item.Down.Hit.Value.Hit.transform.gameObject.name.StartsWith(GameObjectName, StringComparison.Ordinal);
        }
    }
}
