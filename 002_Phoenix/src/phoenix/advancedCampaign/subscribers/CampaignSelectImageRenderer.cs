/*
 * Sets the Image's material from Resources using a name derived from the model's image name. The
 * serialized complete flag selects the "_COMPLETE" variant. Otherwise the "_MINSPEC" variant is
 * used when the global maximum shader LOD equals 200, and the plain name is used in every other
 * case.
 */
using System.IO;
using phoenix.data.Cards;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.advancedCampaign.subscribers
{
    /// <summary>
    /// Loads the campaign select image material.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class CampaignSelectImageRenderer : Subscriber<ImageData>
    {
        [SerializeField] string materialPath = "CampaignImages/Materials/";
        [SerializeField] bool complete;
        const string CompleteSuffix = "_COMPLETE";
        const string minSpecSuffix = "_MINSPEC";

        protected override void modelChanged()
        {
            // Complete takes priority over min-spec: with complete set, image "Map" loads
            // "CampaignImages/Materials/Map_COMPLETE" whatever the LOD.
            var imageName = complete ? model.ImageName + CompleteSuffix : GetImageName();
            // If no material exists at the path, Resources.Load returns null and the Image gets a
            // null material.
            Material resultMaterial = Resources.Load<Material>(Path.Combine(materialPath, imageName));
            GetComponent<Image>().material = resultMaterial;
        }

        string GetImageName()
        {
            string imageName = model.ImageName;

            if (isRenderMinSpec())
            {
                imageName = model.ImageName + minSpecSuffix;
            }
            return imageName;
        }

        bool isRenderMinSpec()
        {
            // The comparison is exact, so any other LOD value keeps the plain name.
            return Shader.globalMaximumLOD == 200;
        }
    }
}
