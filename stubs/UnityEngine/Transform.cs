// Stand-in for the Unity engine API: Transform (hierarchy, local/world position, rotation, scale) and RectTransform (anchors, pivot, rect).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/')) { t = t.children.Find(c => c.name == part); if (t == null) return null; }
            return t;
        }

        internal Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition);
            set => localPosition = m_Parent == null ? value : Div(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.m_Parent) if (t == this) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Div(scale, p.lossyScale);
            }
            if (was != gameObject.activeInHierarchy) Host.ActiveChanged(gameObject, !was);
        }

        // Swaps this plain Transform for a RectTransform in place, as AddComponent<RectTransform>() does in Unity.
        internal RectTransform BecomeRect()
        {
            var r = new RectTransform { go = go, seq = seq, m_Parent = m_Parent, children = children, localRotation = localRotation, localScale = localScale };
            r.localPosition = m_LocalPosition;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = r;
            foreach (Transform c in children) c.m_Parent = r;
            go.components[0] = r;
            destroyed = true;
            return r;
        }
    }

    public sealed class RectTransform : Transform
    {
        float m_Z;
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }

        Vector2 ParentSize => m_Parent is RectTransform p ? p.rect.size : Vector2.zero;
        // Where the anchors put this rect's pivot in the parent's local space.
        Vector2 AnchorPoint => m_Parent is RectTransform p ? p.rect.position + p.rect.size * (anchorMin + (anchorMax - anchorMin) * pivot) : Vector2.zero;

        public override Vector3 localPosition
        {
            get { Vector2 p = AnchorPoint + anchoredPosition; return new Vector3(p.x, p.y, m_Z); }
            set { anchoredPosition = (Vector2)value - AnchorPoint; m_Z = value.z; }
        }
        public Rect rect
        {
            get { Vector2 size = sizeDelta + (anchorMax - anchorMin) * ParentSize; return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y); }
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * pivot;
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += d * (Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * (Vector2.one - pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += d * pivot; }
        }
        // The rect in screen pixels: world position plus the rect scaled by the world scale.
        internal Rect ScreenRect
        {
            get { Vector3 p = position, s = lossyScale; Rect r = rect; return new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y); }
        }
    }
}
