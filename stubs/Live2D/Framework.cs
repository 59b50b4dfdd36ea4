// Stands in for the Live2D Cubism SDK framework: parameter store, motion, expression, look-at, raycasting and async tasking.
using System;
using UnityEngine;
using Live2D.Cubism.Core;

namespace Live2D.Cubism.Framework
{
    /// <summary>
    /// Empty in this stub, where the SDK's parameter store saves and restores the model's parameter
    /// and part values each frame.
    /// </summary>
    public class CubismParameterStore : MonoBehaviour
    {
    }
}

namespace Live2D.Cubism.Framework.Motion
{
    /// <summary>
    /// Lacks the SDK's PriorityIdle, value 1, which sits between none and normal.
    /// </summary>
    public static class CubismMotionPriority
    {
        public const int PriorityNone = 0;
        public const int PriorityNormal = 2;
        public const int PriorityForce = 3;
    }

    /// <summary>
    /// Only times clips per layer and reports when they end; unlike the SDK, it never applies a
    /// clip to the model's parameters.
    /// </summary>
    public class CubismMotionController : MonoBehaviour
    {
        private class Layer
        {
            public AnimationClip Clip;
            public float Time;
            public float Speed;
            public bool IsLoop;
            public int Priority;
        }

        public Action<float> AnimationEndHandler;
        public int LayerCount = 1;
        private Layer[] _layers;

        public void PlayAnimation(AnimationClip clip, int layerIndex = 0, int priority = CubismMotionPriority.PriorityNormal, bool isLoop = true, float speed = 1f)
        {
            if (!enabled || clip == null || layerIndex < 0 || layerIndex >= LayerCount) return;
            if (_layers == null) _layers = new Layer[LayerCount];
            Layer layer = _layers[layerIndex] ?? (_layers[layerIndex] = new Layer());
            if (priority != CubismMotionPriority.PriorityForce && layer.Priority >= priority) return;
            layer.Clip = clip;
            layer.Time = 0f;
            layer.Speed = speed;
            layer.IsLoop = isLoop;
            layer.Priority = priority;
        }

        internal override void EngineUpdate()
        {
            if (_layers == null) return;
            foreach (Layer layer in _layers)
            {
                if (layer == null || layer.Clip == null) continue;
                layer.Time += Time.deltaTime * layer.Speed;
                float length = layer.Clip.length > 0f ? layer.Clip.length : 1f;
                if (layer.Time < length) continue;
                if (layer.IsLoop)
                {
                    layer.Time %= length;
                    continue;
                }
                float instanceId = layer.Clip.GetInstanceID();
                layer.Clip = null;
                layer.Priority = CubismMotionPriority.PriorityNone;
                if (AnimationEndHandler != null) AnimationEndHandler(instanceId);
            }
        }
    }
}

namespace Live2D.Cubism.Framework.Expression
{
    public class CubismExpressionController : MonoBehaviour
    {
        public int CurrentExpressionIndex = -1;
    }
}

namespace Live2D.Cubism.Framework.LookAt
{
    public interface ICubismLookTarget
    {
        Vector3 GetPosition();
        bool IsActive();
    }
}

namespace Live2D.Cubism.Framework.Raycasting
{
    public struct CubismRaycastHit
    {
        public CubismDrawable Drawable;
    }

    /// <summary>
    /// Tests each drawable's rectangular Bounds, where the SDK tests the mesh triangles of
    /// drawables marked raycastable.
    /// </summary>
    public class CubismRaycaster : MonoBehaviour
    {
        // Hits the drawables whose bounds hold the point where the ray crosses the model's plane (z of the model).
        public int Raycast(Ray ray, CubismRaycastHit[] result, float maximumDistance = Mathf.Infinity)
        {
            CubismModel model = this.FindCubismModel();
            if (model == null || ray.direction.z == 0f) return 0;
            Vector3 origin = model.transform.position;
            float distance = (origin.z - ray.origin.z) / ray.direction.z;
            if (distance < 0f || distance > maximumDistance) return 0;
            Vector3 world = ray.GetPoint(distance);
            Vector3 local = world - origin;
            int count = 0;
            foreach (CubismDrawable drawable in model.Drawables)
            {
                if (count == result.Length) break;
                if (!drawable.Bounds.Contains(new Vector2(local.x, local.y))) continue;
                result[count++] = new CubismRaycastHit { Drawable = drawable };
            }
            return count;
        }
    }
}

namespace Live2D.Cubism.Framework.Tasking
{
    public static class CubismBuiltinAsyncTaskHandler
    {
        public static bool IsActive { get; private set; }

        public static void Activate()
        {
            if (IsActive)
            {
                Debug.LogWarning("The Cubism task handler is already set.");
                return;
            }
            IsActive = true;
        }

        public static void Deactivate()
        {
            IsActive = false;
        }
    }
}
