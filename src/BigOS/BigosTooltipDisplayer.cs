// BigOS hover tooltip: shows `content` in a tooltip Text while the pointer is over this object.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BigOS
{
    public class BigosTooltipDisplayer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] GameObject tooltip;
        [SerializeField] Text tooltipText;

        string _content = "";
        bool _shown;

        /// <summary>Rich text of the tooltip; a change while it is shown updates it at once.</summary>
        public string content
        {
            get { return _content; }
            set
            {
                _content = value;
                if (_shown)
                    tooltipText.text = value;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _shown = true;
            tooltipText.text = _content;
            tooltip.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _shown = false;
            tooltip.SetActive(false);
        }
    }
}
