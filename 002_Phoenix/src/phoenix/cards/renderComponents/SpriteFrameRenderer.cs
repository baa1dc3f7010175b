/*
 * Shows the frame sprite for the card's color, and uses the Colorless entry for multi-color cards.
 */
using phoenix.enums;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.cards.renderComponents
{
    [RequireComponent(typeof(Image))]
    sealed class SpriteFrameRenderer : VersionedSubscriber<ColorsData>
    {
        [SerializeField]
        ColorSprite[] colorSprites;

        protected override void dirtyUpdate()
        {
            var color = model.IsMultiColor ? Colors.Colorless : model.First();
            // First throws if colorSprites has no entry for the color.
            var sprite = colorSprites.First(x => x.Color == color).Sprite;

            GetComponent<Image>().sprite = sprite;
        }
    }

    [System.Serializable]
    public class ColorSprite
    {
        public Colors Color;
        public Sprite Sprite;
    }
}
