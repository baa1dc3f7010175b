/*
 * Base for sprite components. Subclasses supply the sprite, and ToString names its texture and the
 * sprite.
 */
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.data.basic
{
    public abstract class SpriteLookup : VersionedDataComponent
    {
        protected abstract Sprite image();

        public Sprite Image
        {
            get
            {
                return image();
            }
        }

        public override string ToString()
        {
            // The null case is handled first because the formatted branch reads the sprite's
            // texture.
            if (Image == null)
            {
                return "Sprite - No Image";
            }
            return string.Format("Sprite - {0}->{1}", Image.texture.name, Image.name);
        }
    }
}
