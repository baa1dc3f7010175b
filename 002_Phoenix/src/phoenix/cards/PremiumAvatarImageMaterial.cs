/*
 * When the avatar is premium, gives the Image its own copy of the material named after the avatar
 * image; otherwise it clears the material. This runs on every model change.
 */
using solnerex.core;
using phoenix.cards.renderComponents;
using phoenix.match.data.player;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.cards {
    [RequireComponent(typeof(Image))]
    public class PremiumAvatarImageMaterial : Subscriber<AvatarData> {
        [SerializeField, Tooltip("The folder to search for avatar materials.")]
        private string[] avatarMaterialFolders = new string[0];

        protected override void modelChanged() {
            base.modelChanged();

            Material newMaterial = null;
            if(model.AvatarIsPremium) {
                var avatarMaterial = ImageMaterial.LoadAsset<Material>(model.AvatarImage, avatarMaterialFolders);
                // Instantiate makes a separate copy, so changes to this Image's material do not
                // alter the shared asset.
                newMaterial = avatarMaterial != null ? Instantiate(avatarMaterial) : null;
                // If loading fails, a warning is logged and the material is set to null, leaving
                // the Image on its default material.
                if(newMaterial == null) {
                    Debug.LogWarningFormat("Failed to load avatar image material {0}.", model.AvatarImage);
                }
            }
            GetComponent<Image>().material = newMaterial;
        }
    }
}
