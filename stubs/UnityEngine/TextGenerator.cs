// Stand-in for the Unity engine API: the legacy TextGenerator with a fixed-width font (advance fontSize/2, line height fontSize).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public int fontSize;
        public bool richText;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    // Lines break at '\n' and, when the extents have a width, before the word that would pass it
    // (inside a word longer than a line). Each visible character gets a quad of 4 vertices
    // (top-left, top-right, bottom-right, bottom-left); spaces, line breaks and rich-text tags get none.
    public sealed class TextGenerator
    {
        static readonly Regex tag = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>");
        readonly List<UIVertex> m_Verts;
        readonly List<UILineInfo> m_Lines = new List<UILineInfo>();
        float m_Width;
        public TextGenerator() : this(50) { }
        public TextGenerator(int initialCapacity) { m_Verts = new List<UIVertex>(initialCapacity * 4); }
        public IList<UIVertex> verts => m_Verts;
        public IList<UILineInfo> lines => m_Lines;
        public int vertexCount => m_Verts.Count;
        public int lineCount => m_Lines.Count;

        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Verts.Clear();
            m_Lines.Clear();
            m_Width = 0;
            str = str ?? "";
            var laid = new bool[str.Length];
            for (int i = 0; i < str.Length; i++) laid[i] = str[i] != '\n';
            if (settings.richText)
                foreach (Match m in tag.Matches(str))
                    for (int i = m.Index; i < m.Index + m.Length; i++) laid[i] = false;

            float cw = settings.fontSize / 2f, lh = settings.fontSize, max = settings.generationExtents.x;
            var starts = new List<int> { 0 };
            int lineStart = 0, col = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '\n') { starts.Add(lineStart = i + 1); col = 0; continue; }
                if (!laid[i]) continue;
                if (max > 0 && str[i] != ' ' && col > 0 && (col + 1) * cw > max)
                {
                    int w = i;
                    while (w > lineStart && str[w - 1] != ' ') w--;
                    if (w == lineStart) w = i;
                    starts.Add(lineStart = w);
                    col = 0;
                    for (int j = w; j < i; j++) if (laid[j]) col++;
                }
                col++;
            }

            float left = -settings.pivot.x * settings.generationExtents.x;
            float top = (1 - settings.pivot.y) * settings.generationExtents.y;
            int line = 0, x = 0;
            for (int i = 0; i <= str.Length; i++)
            {
                while (line < starts.Count && starts[line] == i)
                {
                    m_Lines.Add(new UILineInfo { startCharIdx = i, height = settings.fontSize, topY = top - line * lh });
                    line++;
                    x = 0;
                }
                if (i == str.Length || !laid[i]) continue;
                if (str[i] != ' ')
                {
                    float x0 = left + x * cw, y0 = top - (line - 1) * lh;
                    Add(x0, y0); Add(x0 + cw, y0); Add(x0 + cw, y0 - lh); Add(x0, y0 - lh);
                }
                x++;
                m_Width = Mathf.Max(m_Width, x * cw);
            }
            return true;
        }

        void Add(float x, float y) => m_Verts.Add(new UIVertex { position = new Vector3(x, y, 0) });

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            Populate(str, settings);
            return m_Width;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            Populate(str, settings);
            return m_Lines.Count * settings.fontSize;
        }
    }
}
