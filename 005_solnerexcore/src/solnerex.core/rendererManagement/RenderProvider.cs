/*
 * Turns the final cards of a RendererManager pass into scene objects, keeping one instance per
 * shown composition, keyed by composition. Each Render first drops instances whose composition is
 * gone or hidden, or now calls for another prefab. It then creates the missing instances and
 * updates every shown one. Subclasses pick the prefab and configure each instance, and may
 * override how instances are made and cleaned up.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace solnerex.core.rendererManagement
{
    /// Shows what the RendererManager's pass placed: one renderer (an instance of the prefab chosen for the data and its
    /// configuration) for each composition shown, placed where its configuration says; released once it is no longer shown.
    public abstract class RenderProvider : MonoBehaviour
    {
        readonly Dictionary<DataComposition, RendererInfo> renderers = new Dictionary<DataComposition, RendererInfo>();

        public void Render(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // ToList copies the entries so the dictionary can be changed inside the loop.
            foreach (var kvp in renderers.ToList())
            {
                VisibilityConfiguration config;
                // Comparing prefabs means a change that calls for another prefab replaces the
                // instance instead of reusing it.
                if (!cards.TryGetValue(kvp.Key, out config) || !config.Show || getPrefabForData(kvp.Key, config) != kvp.Value.Prefab)
                {
                    renderers.Remove(kvp.Key);
                    cleanupRenderer(kvp.Value);
                }
            }

            foreach (var kvp in cards)
            {
                // Hidden entries were already removed by the first loop, so they never get an
                // instance.
                if (!kvp.Value.Show) continue;
                RendererInfo info;
                if (!renderers.TryGetValue(kvp.Key, out info))
                {
                    info = fetchRenderer(kvp.Key, kvp.Value);
                    renderers.Add(kvp.Key, info);
                }
                var instance = info.Instance;
                // activeSelf and Data are only written when they differ.
                if (!instance.gameObject.activeSelf) instance.gameObject.SetActive(true);
                if (instance.Data != kvp.Key) instance.Data = kvp.Key;
                configureRenderer(kvp.Value, instance);
                // The configuration's transform is applied after configureRenderer, so it decides
                // the final placement.
                kvp.Value.Transform.ApplyToTransform(instance.transform);
            }
        }

        /// The bounds a renderer of this data takes, from its prefab.
        public Bounds GetBoundsForData(DataComposition data, VisibilityConfiguration config)
        {
            var prefab = getPrefabForData(data, config);
            var bounds = prefab != null ? prefab.GetComponent<MonoBounds>() : null;
            // With no prefab, or no MonoBounds on it, the result falls back to a unit box at the
            // origin.
            return bounds != null ? bounds.Bounds : new Bounds(Vector3.zero, Vector3.one);
        }

        protected virtual RendererInfo fetchRenderer(DataComposition data, VisibilityConfiguration config)
        {
            var prefab = getPrefabForData(data, config);
            // New instances are parented under this provider's transform.
            return new RendererInfo(prefab, Instantiate(prefab, transform));
        }

        protected abstract void configureRenderer(VisibilityConfiguration config, SubscriptionProvider instance);

        protected virtual void cleanupRenderer(RendererInfo info)
        {
            Destroy(info.Instance.gameObject);
        }

        protected abstract SubscriptionProvider getPrefabForData(DataComposition data, VisibilityConfiguration config);
    }
}
