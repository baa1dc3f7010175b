/*
 * Fully desaturates the pack mesh when its CountData count is zero or less and removes
 * desaturation otherwise, using a shader property ID cached in start.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.packs.openPackDisplay
{
    public class SetPackGrayScaleFromCount : VersionedSubscriber<CountData>
    {
        [SerializeField]
        private MeshRenderer packMeshRenderer;
        private int desaturationHash;
        [SerializeField]
        private string desaturationParameter = "_Desaturation";

        protected override void start()
        {
            base.start();
            desaturationHash = Shader.PropertyToID(desaturationParameter);
        }

        protected override void dirtyUpdate()
        {
            float desaturationValue = model.Count > 0 ? 0 : 1;

            // Renderer.material gives this renderer its own material instance, so other packs are
            // unaffected.
            packMeshRenderer.material.SetFloat(desaturationHash, desaturationValue);
        }
    }
}
