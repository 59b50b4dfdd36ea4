// Stands in for the Live2D Cubism SDK rendering: render controller sorting, per-drawable renderer texture, mask texture.
using UnityEngine;

namespace Live2D.Cubism.Rendering
{
    public enum CubismSortingMode
    {
        BackToFrontOrder
    }

    public class CubismRenderController : MonoBehaviour
    {
        public CubismSortingMode SortingMode { get; set; }
    }

    public class CubismRenderer : MonoBehaviour
    {
        public Texture2D MainTexture { get; set; }
    }
}

namespace Live2D.Cubism.Rendering.Masking
{
    public class CubismMaskTexture : ScriptableObject
    {
        public int Size = 1024;
        private Texture2D _texture;

        /// <summary>
        /// Gives a blank Texture2D, while the SDK's mask texture converts to its render texture.
        /// </summary>
        public static implicit operator Texture(CubismMaskTexture value)
        {
            if (value == null) return null;
            return value._texture ?? (value._texture = new Texture2D(value.Size, value.Size));
        }
    }
}
