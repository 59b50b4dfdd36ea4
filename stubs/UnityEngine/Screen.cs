// Stand-in for the Unity engine API: Screen, Resolution, FullScreenMode and QualitySettings (a settable display state).
namespace UnityEngine
{
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, Windowed = 3 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        // The display's modes, ascending, as the monitor would report them.
        internal static Resolution[] modes =
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }, new Resolution { width = 2560, height = 1440 },
        };
        static FullScreenMode mode;
        static Screen() => Reset();
        // The host's reset: the display and quality state a fresh player starts with.
        internal static void Reset()
        {
            mode = FullScreenMode.FullScreenWindow;
            SetResolution(1920, 1080, true);
            QualitySettings.vSyncCount = 1;
        }
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static Resolution[] resolutions => (Resolution[])modes.Clone();
        public static bool fullScreen
        {
            get => mode != FullScreenMode.Windowed;
            set => mode = value ? (mode == FullScreenMode.Windowed ? FullScreenMode.FullScreenWindow : mode) : FullScreenMode.Windowed;
        }
        public static FullScreenMode fullScreenMode { get => mode; set => mode = value; }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullscreen;
        }
    }

    public sealed class QualitySettings : Object
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
