/*
 * Shows the lookup's sprite and hides the Image when there is none.
 */
using phoenix.data.basic;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.cards.renderComponents
{
    [RequireComponent(typeof(Image))]
    sealed class SpriteFromLookup : VersionedSubscriber<SpriteLookup>
    {
        private Image image;

        protected override void start()
        {
            image = GetComponent<Image>();
        }

        /// <summary>
        /// Only visibility is updated here; the sprite itself is assigned in dirtyUpdate.
        /// </summary>
        protected override void modelChanged()
        {
            image.enabled = model.Image != null;
        }

        protected override void dirtyUpdate()
        {
            image.enabled = model.Image != null;
            image.sprite = model.Image;
        }
    }
}
