/*
 * Shows or hides five colour icons to match the colours of the subscribed deck. Awake maps each
 * Colors value to its icon object. On each dirty update the deck is wrapped in a DeckInProgress.
 * Each mapped icon is then active exactly when that deck's colour set contains its key.
 */
using phoenix.enums;
using System.Collections.Generic;
using solnerex.core.deck;
using phoenix.data;
using UnityEngine;

namespace phoenix
{
    public sealed class EventDeckColorRenderer : VersionedSubscriber<DeckComponent>
    {
        public GameObject LightIcon;
        public GameObject FireIcon;
        public GameObject NatureIcon;
        public GameObject StormIcon;
        public GameObject ShadowIcon;
        public deckbuilder.DeckInProgress Deck;
        
        private Dictionary<Colors, GameObject> ColorsToRenderers = new Dictionary<Colors, GameObject>(phoenix.data.ColorsComparer.Default);

        private void Awake()
        {
            // The dictionary uses ColorsComparer.Default. Adding the same Colors key twice would
            // throw.
            ColorsToRenderers.Add(Colors.Fire, FireIcon);
            ColorsToRenderers.Add(Colors.Justice, LightIcon);
            ColorsToRenderers.Add(Colors.Time, NatureIcon);
            ColorsToRenderers.Add(Colors.Primal, StormIcon);
            ColorsToRenderers.Add(Colors.Shadow, ShadowIcon);
        }

        protected override void dirtyUpdate()
        {
            Deck = new deckbuilder.DeckInProgress(model);
            // When the deck's colour set is null or empty, the icons keep whatever visibility they
            // had before.
            if(Deck.Colors != null && Deck.Colors.Count > 0) {
                foreach(KeyValuePair<Colors, GameObject> col in ColorsToRenderers)
                {
                    ColorsToRenderers[col.Key].SetActive(Deck.Colors.Contains(col.Key));
                }
            }
        }
    }
}
