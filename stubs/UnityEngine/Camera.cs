// Stand-in for the Unity engine API: Camera (the main camera lookup and screen/viewport/world conversions), Canvas and CanvasGroup.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        const float nearClip = 0.3f;
        // The first enabled active camera tagged MainCamera, else the first enabled active camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        // z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = orthographic ? orthographicSize : position.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 v = ScreenToViewportPoint(position);
            var local = new Vector3((v.x * 2 - 1) * half * pixelWidth / pixelHeight, (v.y * 2 - 1) * half, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClip));
            return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
        }
    }

    public sealed class Canvas : Behaviour
    {
        // Layout here is computed when it is read, so there is nothing pending to rebuild.
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }
}
