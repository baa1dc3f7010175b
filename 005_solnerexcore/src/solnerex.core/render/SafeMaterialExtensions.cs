/*
 * Returns the Material held by the SafeMaterial component found on the same GameObject as a given
 * component.
 */
using UnityEngine;

namespace solnerex.core.render
{
    public static class SafeMaterialExtensions
    {
        /// The material of the object's SafeMaterial.
        public static Material SafeMaterial(this Component component)
        {
            return component.GetComponent<global::SafeMaterial>().Material;
        }
    }
}
