// Stand-in for the Unity engine API: UnityEngine.UI Text and LayoutUtility, measured with the fixed-width TextGenerator.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string m_Text = "";
        readonly TextGenerator layout = new TextGenerator();
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get; set; } = 14;
        public bool supportRichText { get; set; } = true;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            fontSize = fontSize,
            richText = supportRichText,
            generationExtents = extents,
            pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f),
        };

        // On one line per paragraph, as wide as its longest line.
        public virtual float preferredWidth => layout.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero));
        // Wrapped to the rect's width.
        public virtual float preferredHeight =>
            layout.GetPreferredHeight(m_Text, GetGenerationSettings(new Vector2(rectTransform != null ? rectTransform.rect.width : 0f, 0f)));
    }

    public static class LayoutUtility
    {
        // Only Text reports a preferred size here; disabled ones count as absent.
        public static float GetPreferredHeight(RectTransform rect) { Text t = rect.GetComponent<Text>(); return t != null && t.enabled ? t.preferredHeight : 0f; }
    }
}
