// Stand-in for the Unity engine (not available here): Screen — a 720x1280 portrait screen.
namespace UnityEngine
{
    /// <summary>
    /// A fixed 720x1280 portrait screen; sleepTimeout is only stored and has no effect.
    /// </summary>
    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }

        public static Rect safeArea
        {
            get { return new Rect(0f, 0f, width, height); }
        }

        public static ScreenOrientation orientation
        {
            get { return ScreenOrientation.Portrait; }
        }

        public static int sleepTimeout { get; set; }
    }
}
