/*
 * Sets the required Image to the sprite that matches the first color of the subscribed ColorsData.
 * The Image is fetched in start, and the sprite is updated on each version change.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.enums;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Image))]
    public sealed class SetImageFromColor : VersionedSubscriber<ColorsData>
    {
        [SerializeField] Sprite FireSprite;
        [SerializeField] Sprite LightSprite;
        [SerializeField] Sprite StormSprite;
        [SerializeField] Sprite ShadowSprite;
        [SerializeField] Sprite WildSprite;
        private Image image;

        protected override void start()
        {
            base.start();
            this.image = GetComponent<Image>();
        }

        protected override void dirtyUpdate()
        {
            this.image.sprite = null;
            switch (this.model.First())
            {
                // Sprite fields do not share the colors' names: Justice uses LightSprite, Time
                // uses WildSprite and Primal uses StormSprite.
                case Colors.Justice:
                    image.sprite = LightSprite;
                    break;
                case Colors.Time:
                    image.sprite = WildSprite;
                    break;
                case Colors.Primal:
                    image.sprite = StormSprite;
                    break;
                case Colors.Shadow:
                    image.sprite = ShadowSprite;
                    break;
                // Fire, and any color without its own case such as Colorless, falls back to
                // FireSprite.
                case Colors.Fire:
                default:
                    image.sprite = FireSprite;
                    break;
            }
        }
    }
}
