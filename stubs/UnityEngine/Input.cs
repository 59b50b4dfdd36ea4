// Stand-in for the Unity engine API: Input (keys, mouse buttons, pointer position, scroll axis, set by the host) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Alpha1 = 49, Alpha4 = 52, Alpha5 = 53, A = 97, C = 99, D = 100, KeypadEnter = 271,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308
    }

    public class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        internal static Vector3 position;
        internal static float scroll;

        public static Vector3 mousePosition => position;
        /// <summary>
        /// Any other axis name gives 0 here, unlike Unity, which throws an ArgumentException for an
        /// axis not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0f;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        // Edges and the wheel last one frame.
        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); scroll = 0f;
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
        }

        internal static void Clear() { EndFrame(); held.Clear(); position = Vector3.zero; for (int i = 0; i < 3; i++) mouse[i] = false; }
    }
}
