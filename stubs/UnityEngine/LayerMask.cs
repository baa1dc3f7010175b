// Stand-in for UnityEngine.LayerMask: the engine's built-in layer names.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get; set; }

        /// <summary>
        /// Layer names defined in the project's settings give -1 here, unlike the engine.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}
