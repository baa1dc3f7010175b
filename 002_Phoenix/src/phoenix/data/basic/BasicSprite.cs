/*
 * Holds a sprite given at construction or later and returns it as the image. SetImage marks the
 * component dirty so that its version reflects the change.
 */
using solnerex.core.data;
using UnityEngine;

namespace phoenix.data.basic
{
    class BasicSprite : SpriteLookup
    {
        private Sprite spriteImage;
        public BasicSprite(Sprite image = null)
        {
            spriteImage = image;
        }

        protected override Sprite image()
        {
            return spriteImage;
        }

        public void SetImage(Sprite image)
        {
            spriteImage = image;
            markDirty();
        }
    }
}
