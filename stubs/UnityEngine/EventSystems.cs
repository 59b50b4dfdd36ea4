// Stand-in for the Unity engine API: the UI EventSystem (current, RaycastAll over RectTransforms) and the pointer event types.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored in this stub, while Unity's PointerEventData keeps
        /// it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }

        // Active objects whose RectTransform's screen rect holds the pointer; later in hierarchy order draws on top, so comes first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            void Walk(Transform t)
            {
                if (!t.gameObject.activeSelf) return;
                // Any active RectTransform whose rect holds the pointer counts as a hit here, not
                // only the raycast-target graphics that Unity's GraphicRaycaster reports.
                if (t is RectTransform r && r.ScreenRect.Contains(eventData.position)) raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
                foreach (Transform c in t.children) Walk(c);
            }
            foreach (GameObject g in Host.objects) if (!g.destroyed && g.transform.parent == null) Walk(g.transform);
            raycastResults.Reverse();
        }
    }
}
