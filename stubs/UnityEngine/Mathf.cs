// Stand-in for the Unity engine (not available here): Mathf, the math helpers the game calls.
namespace UnityEngine
{
    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }
}
