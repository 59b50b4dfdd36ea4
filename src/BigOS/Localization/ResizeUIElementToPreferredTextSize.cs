// Resizes its RectTransform's height to the preferred height of a Text, plus padding.
using UnityEngine;
using UnityEngine.UI;

namespace BigOS.Localization
{
    public class ResizeUIElementToPreferredTextSize : MonoBehaviour
    {
        [SerializeField] private Text text;
        [SerializeField] private Vector2 padding;

        public void Fit()
        {
            var rect = (RectTransform)transform;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, text.preferredHeight + padding.y);
        }
    }
}
