using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace solnerex.core.rendererManagement
{
    /// Each frame, asks the registered requesters, lowest layer first, where the card compositions are shown;
    /// a later layer overrides an earlier one. The configurations come from the IConfigurationFactory beside it; the
    /// RenderProvider shows the result.
    public class RendererManager : MonoBehaviour
    {
        readonly List<IRenderRequester> requesters = new List<IRenderRequester>();
        readonly List<KeyValuePair<int, Dictionary<DataComposition, VisibilityConfiguration>>> snapshots = new List<KeyValuePair<int, Dictionary<DataComposition, VisibilityConfiguration>>>();

        public IConfigurationFactory ConfigFactory
        {
            get { return GetComponent(typeof(IConfigurationFactory)) as IConfigurationFactory; }
        }

        /// What shows the pass's cards: the RenderProvider beside the manager, else the scene's.
        public RenderProvider PrefabProvider
        {
            get
            {
                var provider = GetComponent<RenderProvider>();
                if (provider == null) Finder.TryFind(out provider);
                return provider;
            }
        }

        public void Register(IRenderRequester requester)
        {
            if (!requesters.Contains(requester)) requesters.Add(requester);
        }

        public void Unregister(IRenderRequester requester)
        {
            requesters.Remove(requester);
        }

        /// The cards as they stood once every requester up to that layer had placed them in the last pass (copies).
        public Dictionary<DataComposition, VisibilityConfiguration> GetCards(int layer)
        {
            var cards = new Dictionary<DataComposition, VisibilityConfiguration>();
            foreach (var snapshot in snapshots)
            {
                if (snapshot.Key > layer) break;
                cards = snapshot.Value;
            }
            return cards.ToDictionary(kvp => kvp.Key, kvp => copy(kvp.Value));
        }

        void LateUpdate()
        {
            var factory = ConfigFactory;
            if (factory != null) factory.PrimeConfigurations();

            snapshots.Clear();
            var cards = new Dictionary<DataComposition, VisibilityConfiguration>();
            foreach (var group in requesters.Where(isActive).GroupBy(r => r.Layer).OrderBy(g => g.Key).ToList())
            {
                foreach (var requester in group) requester.UpdateCards(cards);
                snapshots.Add(new KeyValuePair<int, Dictionary<DataComposition, VisibilityConfiguration>>(group.Key, cards.ToDictionary(kvp => kvp.Key, kvp => copy(kvp.Value))));
            }

            var provider = PrefabProvider;
            if (provider != null) provider.Render(cards);
        }

        static bool isActive(IRenderRequester requester)
        {
            var behaviour = requester as Behaviour;
            return behaviour == null || behaviour.isActiveAndEnabled;
        }

        static VisibilityConfiguration copy(VisibilityConfiguration config)
        {
            return config.Composition != null ? config.Composition.Clone().GetOne<VisibilityConfiguration>() : (VisibilityConfiguration)config.Clone();
        }
    }
}
