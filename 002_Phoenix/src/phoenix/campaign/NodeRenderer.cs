/*
 * Draws a campaign node from its status. It shows the Completed, Available or Unavailable sprite
 * and drives a desaturation value on the avatar's material. Complete nodes are opaque with a gray
 * avatar. Available nodes are opaque with a full-color avatar. Any other status hides the node
 * image with zero alpha and grays the avatar.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.animation.sequence;
using phoenix.enums;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Image))]
    public sealed class NodeRenderer : VersionedSubscriber<NodeData>
    {
        public Sprite Available;
        public Sprite Unavailable;
        public Sprite Completed;

        public Image Avatar;

        private Image img;
        private Material imageMaterial;

        private void Awake()
        {
            if (Avatar != null)
            {
                // The material is cloned so that changing desaturation affects only this avatar
                // and not other Images sharing the original material.
                imageMaterial = Instantiate(Avatar.GetComponent<Image>().material);
                Avatar.GetComponent<Image>().material = imageMaterial;
            }
            img = GetComponent<Image>();
        }

        protected override void dirtyUpdate()
        {
            if (model.Status == OpponentStatus.Complete)
            {
                img.sprite = Completed;
                img.color = img.color.WithAlpha(1f);
                updateAvatar(1f);
            }
            else if (model.Status == OpponentStatus.Available)
            {
                img.sprite = Available;
                img.color = img.color.WithAlpha(1f);
                updateAvatar(0f);
            }
            else
            {
                img.sprite = Unavailable;
                img.color = img.color.WithAlpha(0f);
                updateAvatar(1f);
            }
        }

        private void updateAvatar(float value)
        {
            // imageMaterial only exists when Avatar was set in Awake, so this check also guards
            // the null material.
            if(Avatar!=null)
            {
                imageMaterial.SetFloat("_Desaturation", value);
            }           
        }
    }
}
