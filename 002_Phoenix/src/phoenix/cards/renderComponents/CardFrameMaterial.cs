/*
 * Pushes a card's image, frame texture, desaturation and dim level to one renderer. They go either
 * as per-renderer overrides in a MaterialPropertyBlock or as writes to a material instance taken
 * from the renderer, depending on usePropertyBlock. Awake caches the renderer and shader property
 * IDs and seeds the starting values, so the setters and SetInstance must not run before it. Each
 * setter stores its value in a field and then writes it through the active mode; in property-block
 * mode every change reapplies the whole block to the renderer. SetInstance swaps a shared material
 * slot and, in material mode, rebinds and reseeds the instance.
 */
using solnerex.core.render;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
    public sealed class CardFrameMaterial : MonoBehaviour, ISharedMaterial, IImageMaterial, IDimmableMaterial
    {
        /// <summary>
        /// Only set in material mode, by initMaterial; it stays null while the property block is in
        /// use.
        /// </summary>
        private Material material;
        private MaterialPropertyBlock propertyBlock;
        private Renderer baseRenderer;

        private int mainTexHash;
        private int firstColorHash;
        private int desaturationHash;
        private int dimHash;

        /// <summary>
        /// Slot in the renderer's materials that initMaterial reads; it is ignored in
        /// property-block mode.
        /// </summary>
        public int MaterialIndex;

        private Texture cardImage;
        private float desaturation = 0f;

        [SerializeField]
        private bool usePropertyBlock = true;
        [SerializeField]
        private string desaturationParameter = "_Desaturation";
        [SerializeField]
        private string dimmingParameter = "_Dim";

        [SerializeField]
        private Texture templateOne;

        private float dimness = 1f;

        public float Desaturation
        {
            get { return desaturation; }
            set
            {
                // Skips the write when the new value is close to the current one, which avoids
                // needless property-block uploads.
                if (!Mathf.Approximately(desaturation, value))
                {
                    desaturation = value;
                    if (usePropertyBlock)
                    {
                        propertyBlock.SetFloat(desaturationHash, desaturation);
                        baseRenderer.SetPropertyBlock(propertyBlock);
                    }
                    else
                    {
                        material.SetFloat(desaturationHash, desaturation);
                    }
                }
            }
        }

        private void Awake()
        {
            baseRenderer = GetComponent<Renderer>();

            mainTexHash = Shader.PropertyToID("_MainTex");
            firstColorHash = Shader.PropertyToID("_FirstColor");
            // Names are turned into IDs once, here, so later edits to the serialized names have no
            // effect.
            desaturationHash = Shader.PropertyToID(desaturationParameter);
            dimHash = Shader.PropertyToID(dimmingParameter);

            if (usePropertyBlock)
            {
                propertyBlock = new MaterialPropertyBlock();
                propertyBlock.SetFloat(desaturationHash, desaturation);
                propertyBlock.SetFloat(dimHash, dimness); 

                if (templateOne != null)
                    propertyBlock.SetTexture(firstColorHash, templateOne);
            }
            else
            {
                initMaterial();
            }
        }

        private void OnDestroy()
        {
            if (propertyBlock != null)
                propertyBlock.Clear();
        }

        public void SetImage(Texture newImage)
        {
            cardImage = newImage;
            if(usePropertyBlock)
            {
                propertyBlock.SetTexture(mainTexHash, cardImage);
                baseRenderer.SetPropertyBlock(propertyBlock);
            }
            else
            {
                material.SetTexture(mainTexHash, cardImage);
            }
        }

        public void SetFrameTexture(Texture frameTexture)
        {
            templateOne = frameTexture;
            if(usePropertyBlock)
            {
                propertyBlock.SetTexture(firstColorHash, templateOne);
                baseRenderer.SetPropertyBlock(propertyBlock);
            }
            else
            {
                material.SetTexture(firstColorHash, templateOne);
            }
        }

        public void SetDimLevel(float dim)
        {
            if(!Mathf.Approximately(dimness, dim))
            {
                dimness = dim;
                if(usePropertyBlock)
                {
                    propertyBlock.SetFloat(dimHash, dimness);
                    baseRenderer.SetPropertyBlock(propertyBlock);
                }
                else
                {
                    material.SetFloat(dimHash, dimness);
                }
            }
        }

        public void SetInstance(Material instance, int index)
        {
            if (baseRenderer != null)
            {
                // sharedMaterials returns a copy of the array, so the slot change only takes
                // effect once the array is assigned back.
                var baseMats = baseRenderer.sharedMaterials;

                baseMats[index] = instance;
                baseRenderer.sharedMaterials = baseMats;

                if(!usePropertyBlock)
                {
                    // The renderer's materials changed, so the instance is fetched again and the
                    // stored desaturation, dim and frame are written to it.
                    initMaterial();
                }
            }
        }

        private void initMaterial()
        {
            // Reading Renderer.materials makes the renderer use its own material instances, so
            // these writes affect this renderer only.
            material = baseRenderer.materials[MaterialIndex];
            material.SetFloat(desaturationHash, desaturation);
            material.SetFloat(dimHash, dimness);

            if (templateOne != null)
                material.SetTexture(firstColorHash, templateOne);
        }
    }
}
