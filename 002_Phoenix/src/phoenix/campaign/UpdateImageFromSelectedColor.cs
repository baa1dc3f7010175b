/*
 * Sets the background sprite from the selected campaign color whenever the node data changes.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.enums;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Image))]
    public sealed class UpdateImageFromSelectedColor : VersionedSubscriber<CampaignNodesData>
    {
        [SerializeField]
        private Sprite fireBackground;
        [SerializeField]
        private Sprite lightBackground;
        [SerializeField]
        private Sprite stormBackground;
        [SerializeField]
        private Sprite shadowBackground;
        [SerializeField]
        private Sprite wildBackground;

        private Image image;

        protected override void start()
        {
            base.start();
            image = GetComponent<Image>();
        }

        protected override void dirtyUpdate()
        {
            image.sprite = getBackgroundSprite();
        }

        private Sprite getBackgroundSprite()
        {
            Sprite sprite = null;
            // Justice maps to the light sprite, Primal to storm and Time to wild. Colorless and
            // any unlisted color fall back to the fire sprite.
            switch(model.SelectedNodesColor)
            {
                case Colors.Fire:
                default:
                    sprite = fireBackground;
                    break;
                case Colors.Justice:
                    sprite = lightBackground;
                    break;
                case Colors.Shadow:
                    sprite = shadowBackground;
                    break;
                case Colors.Primal:
                    sprite = stormBackground;
                    break;
                case Colors.Time:
                    sprite = wildBackground;
                    break;
            }
            return sprite;
        }
    }
}
