// Resizes its RectTransform to the preferred size of a Text (height always, width when fitWidth), plus padding.
using UnityEngine;
using UnityEngine.UI;

namespace BigOS.Localization
{
    public class ResizeUIElementToPreferredTextSize : MonoBehaviour
    {
        [SerializeField] private Text text;
        [SerializeField] private Vector2 padding;
        /// <summary>Off for wrapped text, whose preferred width is its unwrapped single line.</summary>
        [SerializeField] private bool fitWidth;

        public void Fit()
        {
            var rect = (RectTransform)transform;
            rect.sizeDelta = new Vector2(fitWidth ? text.preferredWidth + padding.x : rect.sizeDelta.x, text.preferredHeight + padding.y);
        }
    }
}
