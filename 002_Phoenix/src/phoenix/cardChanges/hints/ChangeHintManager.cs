/*
 * Keeps one hint prefab instance for each card the render system reports. On each update it
 * creates instances for newly shown cards, moves every shown one into place, and destroys those
 * that are hidden or no longer reported. Prefabs are picked by card type from the
 * CardPrefabs/DesignChangeHints/{0}Changes path pattern. The instances map persists between
 * updates, while removals is scratch state cleared at the start of each call.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.data.Cards;
using phoenix.renderer;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.cardChanges.hints {
    public sealed class ChangeHintManager : RenderRequester
    {
        private DetailedCardSelector selector;
        readonly Dictionary<DataComposition, SubscriptionProvider> instances = new Dictionary<DataComposition, SubscriptionProvider>();
        readonly HashSet<DataComposition> removals = new HashSet<DataComposition>();

        protected override void awake()
        {
            base.awake();

            selector = new DetailedCardSelector("CardPrefabs/DesignChangeHints/{0}Changes");
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            removals.Clear();
            // The cast requires a concrete Dictionary; any other IDictionary implementation throws
            // InvalidCastException here.
            var realCards = (Dictionary<DataComposition, VisibilityConfiguration>)cards;
            foreach(var data in realCards)
            {
                var itemKey = data.Key;
                var itemConfig = (PhoenixConfiguration)getConfig(cards, itemKey);
                if(itemConfig.Show)
                {
                    if(!instances.ContainsKey(itemKey))
                    {
                        var prefab = selector.Select(itemKey.GetOne<CardTypeData>(), itemConfig);
                        instances[itemKey] = GameObjectUtil.InstantiateWithDataComposition(prefab, transform, itemKey);
                    }

                    itemConfig.Transform.ApplyToTransform(instances[itemKey].transform);
                }
                else if(instances.ContainsKey(itemKey))
                {
                    removals.Add(itemKey);
                }
            }

            // Cards missing from this request but still holding an instance from an earlier update
            // are queued for removal as well.
            foreach(var instanceData in instances)
            {
                if(!cards.ContainsKey(instanceData.Key))
                {
                    removals.Add(instanceData.Key);
                }
            }

            // Removal runs after both scans because the instances dictionary cannot be changed
            // while it is being enumerated.
            foreach(var key in removals)
            {
                if(instances.ContainsKey(key))
                {
                    var instance = instances[key];
                    instances.Remove(key);
                    Destroy(instance.gameObject);
                }
            }
        }

        public override int Layer
        {
            get { return 256; }
        }
    }
}
