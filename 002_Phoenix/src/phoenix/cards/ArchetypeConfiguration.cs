/*
 * Pools PhoenixConfiguration objects that are leased in order and reused. GetConfiguration hands
 * out the entry at the lease index and advances the index. It builds, composes and resets a new
 * entry only when every pooled one is already leased. PrimeConfigurations resets the entries
 * leased since the last prime and rewinds the index, so priming before a round of leases gives
 * those entries default state again.
 */
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.cards
{
    public sealed class ArchetypeConfiguration : MonoBehaviour, IConfigurationFactory
    {
        private readonly List<PhoenixConfiguration> pooledConfigurations = new List<PhoenixConfiguration>();
        private int leaseIdx;

        public VisibilityConfiguration GetConfiguration()
        {
            PhoenixConfiguration phoenixConfiguration;
            if (leaseIdx < pooledConfigurations.Count)
            {
                phoenixConfiguration = pooledConfigurations[leaseIdx];
            }
            else
            {
                // New entries start with the same defaults as primed ones and stay in the pool,
                // which only grows.
                phoenixConfiguration = new PhoenixConfiguration(true, false);

                var composition = new DataComposition(4);
                composition.Add(phoenixConfiguration);
                phoenixConfiguration.AttachComponents();
                resetConfiguration(phoenixConfiguration);

                pooledConfigurations.Add(phoenixConfiguration);
            }

            ++leaseIdx;
            return phoenixConfiguration;
        }

        public void PrimeConfigurations()
        {
            // Keeps the loop in range: five pooled with three leased gives leaseIdx 3 and resets
            // indices 0 to 3, while an empty pool gives -1 and resets nothing.
            leaseIdx = Mathf.Min(leaseIdx, pooledConfigurations.Count - 1);

            for (int i = 0; i <= leaseIdx; ++i)
            {
                resetConfiguration(pooledConfigurations[i]);
            }

            leaseIdx = 0;
        }

        private static void resetConfiguration(PhoenixConfiguration config)
        {
            config.Transform = new GlobalTransform(10f * Vector3.up, Vector3.one, Quaternion.identity);
            config.Mode = DisplayMode.Detailed;
            config.ColliderDisabled = false;
            config.Parent = null;
            config.MOZConfig.Type = MOZType.None;
            config.MOZConfig.Position = MOZPosition.PreferRight;
            config.MOZConfig.Delay = 0;
            config.SelectableData.Interactable = true;
            config.SelectableData.AutoSelect = false;
            config.GrayConfig.Gray = 0;
            config.MotionData.Reset();
        }
    }
}
