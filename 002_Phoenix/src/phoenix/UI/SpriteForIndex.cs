using System;
using UnityEngine;

namespace phoenix.ui
{
    /// A sprite and the list index it is shown for (set in the scene).
    [Serializable]
    public class SpriteForIndex
    {
        /// <summary>
        /// Public fields so that Unity serializes them and the scene can set them.
        /// </summary>
        public int ListIndex;
        public Sprite Sprite;
    }
}
