/*
 * Effect condition that passes only when the match's current display mode is among the modes
 * ticked in a flags field.
 */
using System;
using UnityEngine;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.util;
using phoenix.data;
using phoenix.renderer.configData;

namespace phoenix.match.persistedEffects.conditions
{
    public sealed class ModeEffectCondition : EffectCondition
    {
        /// <summary>
        /// These bit values are independent of DisplayMode's values; Applies maps each mode
        /// explicitly, so the two enums need not line up.
        /// </summary>
        [Flags]
        public enum EffectedModes
        {
            Detailed = 0x1,
            Simple = 0x2,
            Advanced = 0x4
        }

        [SerializeField]
        [EnumFlags]
        EffectedModes modes = EffectedModes.Simple;

        /// <summary>
        /// Example: with modes = Simple | Advanced (0x6), Advanced mode gives 0x6 &amp; 0x4 = 4
        /// &gt; 0, so true, and Detailed mode gives 0x6 &amp; 0x1 = 0, so false.
        /// </summary>
        public override bool Applies(EntityComponent entity, PhoenixMatchConfiguration config)
        {
            bool result = true;
            switch (config.Mode)
            {
                case DisplayMode.Advanced:
                    result = (modes & EffectedModes.Advanced) > 0;
                    break;
                case DisplayMode.Detailed:
                    result = (modes & EffectedModes.Detailed) > 0;
                    break;
                case DisplayMode.Simple:
                    result = (modes & EffectedModes.Simple) > 0;
                    break;
                // Any DisplayMode other than the three handled fails the condition.
                default:
                    result = false;
                    break;
            }
            return result;
        }
    }
}
