// Stands in for the Live2D Cubism SDK core: a model whose parts and drawables are its child components.
using System.Collections.Generic;
using UnityEngine;

namespace Live2D.Cubism.Core
{
    public class CubismModel : MonoBehaviour
    {
        public CubismPart[] Parts
        {
            get { return Collect<CubismPart>(); }
        }

        public CubismDrawable[] Drawables
        {
            get { return Collect<CubismDrawable>(); }
        }

        // Components of type T on this object and its descendants, depth first in child order.
        private T[] Collect<T>() where T : Component
        {
            var found = new List<T>();
            var pending = new Stack<Transform>();
            pending.Push(transform);
            while (pending.Count > 0)
            {
                Transform t = pending.Pop();
                T c = t.GetComponent<T>();
                if (c != null) found.Add(c);
                for (int i = t.childCount - 1; i >= 0; i--) pending.Push(t.GetChild(i));
            }
            return found.ToArray();
        }
    }

    public sealed class CubismPart : MonoBehaviour
    {
        public float Opacity = 1f;
    }

    public sealed class CubismDrawable : MonoBehaviour
    {
        // The drawable's mesh bounds in model space (x, y), used by the raycaster.
        public Rect Bounds;
    }

    public static class ComponentExtensionMethods
    {
        public static CubismModel FindCubismModel(this Component self, bool includeParents = false)
        {
            for (Transform t = self.transform; t != null; t = includeParents ? t.parent : null)
            {
                CubismModel model = t.GetComponent<CubismModel>();
                if (model != null) return model;
            }
            return null;
        }
    }
}
