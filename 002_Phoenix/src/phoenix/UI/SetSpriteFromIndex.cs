/*
 * Shows a sprite chosen by an integer index from the model, using a configured table of
 * index-to-sprite pairs. The table is copied into a dictionary in start, and each model change
 * wraps the index by the table length before looking it up.
 */
using solnerex.core.data.composition;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.ui
{

    /// <summary>
    /// Data component that carries only the index used to choose a sprite.
    /// </summary>
    public class SpriteIndexData : DataComponent
    {
        public readonly int SpriteIndex;

        public SpriteIndexData(int spriteIndex)
        {
            SpriteIndex = spriteIndex;
        }
    }

    public class SetSpriteFromIndex : Subscriber<SpriteIndexData>
    {
        [SerializeField]
        private SpriteForIndex[] listSprites = null;

        /// <summary>
        /// Keyed by each entry's ListIndex rather than by its position in listSprites, and built in
        /// start, which modelChanged relies on.
        /// </summary>
        private Dictionary<int, Sprite> spriteLookup = null;

        protected override void start()
        {
            base.start();

            this.spriteLookup = new Dictionary<int, Sprite>();

            foreach (SpriteForIndex sfi in this.listSprites)
            {
                // Add throws if two entries share the same ListIndex.
                this.spriteLookup.Add(sfi.ListIndex, sfi.Sprite);
            }
        }

        protected override void modelChanged()
        {
            base.modelChanged();

            Sprite targetSprite;
            // Wraps the index by the entry count, so with 3 entries index 7 becomes 1; an empty
            // list divides by zero, and a negative index gives a negative remainder.
            int indexToUse = base.model.SpriteIndex % this.listSprites.Length;
            // If no entry has the wrapped index as its ListIndex, the current sprite is left
            // unchanged.
            if (this.spriteLookup.TryGetValue(indexToUse, out targetSprite))
            {
                this.GetComponent<Image>().sprite = targetSprite;
            }
        }
    }
}
