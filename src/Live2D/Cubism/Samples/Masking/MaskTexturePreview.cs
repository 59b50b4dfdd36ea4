using Live2D.Cubism.Rendering.Masking;
using UnityEngine;

namespace Live2D.Cubism.Samples.Masking
{
    /// <summary>
    /// Previews masking textures.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Renderer))]
    public class MaskTexturePreview : MonoBehaviour
    {
        /// <summary>
        /// Mask texture to preview.
        /// </summary>
        public CubismMaskTexture MaskTexture;

        /// <summary>
        /// Sets up preview.
        /// </summary>
        private void Start()
        {
            // In edit mode the shared material is changed, so no material copy is made. In play
            // mode .material gives a per-renderer copy and leaves the asset untouched.
            Material material = (Application.isEditor && !Application.isPlaying)
                ? GetComponent<Renderer>().sharedMaterial
                : GetComponent<Renderer>().material;

            material.mainTexture = MaskTexture;
        }
    }
}
