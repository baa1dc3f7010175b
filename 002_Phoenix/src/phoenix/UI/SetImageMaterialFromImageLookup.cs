/*
 * Loads a material named after the model's image and puts a private copy of it on the sibling
 * Image whenever the versioned ImageLookup model is marked dirty. At the low shader LOD a suffixed
 * low-quality variant name is used instead.
 */
using phoenix.cards.renderComponents;
using phoenix.data.Cards;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI
{
	[RequireComponent(typeof(Image))]
	public class SetImageMaterialFromImageLookup : VersionedSubscriber<ImageLookup>
	{
		[SerializeField, Tooltip("The file path patterns to search for materials.")]
		private string[] materialFilePathPatterns = new string[0];

		protected override void dirtyUpdate()
		{
			// For example, when globalMaximumLOD equals the LOW value, image "X" is loaded as "X"
			// plus LOW_QUALITY_IMAGE_MATERIAL_ADD; at any other LOD it is loaded as plain "X".
			var materialName = Shader.globalMaximumLOD == (int)ShaderLODValues.LOW ? model.ImageName + ImageMaterial.LOW_QUALITY_IMAGE_MATERIAL_ADD : model.ImageName;
			Material imageMaterialAsset = ImageMaterial.LoadAsset<Material>(materialName, materialFilePathPatterns);

			// The loaded asset is instantiated so later changes to this Image's material do not
			// touch the shared asset.
			var cardMaterial = imageMaterialAsset != null ? Object.Instantiate(imageMaterialAsset) : null;

			if (cardMaterial == null)
			{
				Debug.LogWarningFormat("Failed to load image material {0}.", model.ImageName);
			}

			// The material is assigned even when loading failed, so a null replaces whatever
			// material was set before.
			this.GetComponent<Image>().material = cardMaterial;
		}
	}
}
