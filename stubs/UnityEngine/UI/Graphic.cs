// Stand-in for the Unity engine API: UnityEngine.UI Graphic, Image and CanvasScaler.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        static Material s_Default;
        Material m_Material;
        public static Material defaultGraphicMaterial => s_Default != null ? s_Default : s_Default = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>();
        // Without its own material a graphic draws with the shared default one.
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
