// Stand-in for the Unity engine (not available here): Handheld, the phone's activity indicator.
// There is no screen here; the handheld only keeps its indicator's style and whether it spins.
namespace UnityEngine
{
    public enum AndroidActivityIndicatorStyle
    {
        DontShow = -1,
        Large = 0,
        InversedLarge = 1,
        Small = 2,
        InversedSmall = 3
    }

    public static class Handheld
    {
        private static AndroidActivityIndicatorStyle style = AndroidActivityIndicatorStyle.DontShow;
        private static bool indicatorShown;

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
        {
            Handheld.style = style;
        }

        public static void StartActivityIndicator()
        {
            indicatorShown = style != AndroidActivityIndicatorStyle.DontShow;
        }

        public static void StopActivityIndicator()
        {
            indicatorShown = false;
        }
    }
}
